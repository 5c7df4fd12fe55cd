/*
 * Draws the loaded clip's waveform into bitmaps sized to the ScrollViewer's viewport, layering a
 * time ruler, a selection mask and a mouse time line over it, plus a movable marker for
 * CurrentTime. Changes to AudioHelper, ScaleX, the control size or the horizontal scroll all lead
 * to DrawWaveform. DrawWaveform sets WaveformWidth (viewport width times ScaleX), which widens the
 * Border inside the ScrollViewer so the scroll extent matches the zoom. BuildPoints maps waveform
 * items onto that full width, and GetViewportWaveformPoints cuts out the scrolled part for
 * drawing. Reloading waveform data is deferred through a 200 ms DispatcherTimer that loads on a
 * worker thread and then redraws on the UI thread. Preview mouse handlers hit-test the begin, end
 * and current-time lines and drag them by writing the two-way bound time properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Helpers;

namespace TorlaVex.AudioClips.Controls
{
    /// <summary>
    /// SpectrogramControl.xaml 的交互逻辑
    /// </summary>
    public partial class SpectrogramControl : UserControl
    {
        #region 事件

        /// <summary>
        /// 当控件开始重绘时触发
        /// </summary>
        public event EventHandler Drawing;
        /// <summary>
        /// 当控件完成重绘时触发
        /// </summary>
        public event EventHandler DrawCompleted;

        /// <summary>
        /// 当控件开始重绘时触发
        /// </summary>
        private void OnDrawing()
        {
            //主线程进行提示操作
            SetBusyState(true);
            //引发重绘开始事件
            Drawing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 当控件完成重绘时触发
        /// </summary>
        private void OnDrawCompleted()
        {
            //主线程进行提示操作
            SetBusyState(false);
            //引发重绘完成事件
            DrawCompleted?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region AudioHelper

        /// <summary>
        /// Supplies total time, load state and waveform data; several drawing and selection methods
        /// return early when it is null, and DrawWaveform also waits for IsLoad.
        /// </summary>
        public static readonly DependencyProperty AudioHelperProperty =
            DependencyProperty.Register("AudioHelper", typeof(IAudioHelper), typeof(SpectrogramControl),
                new FrameworkPropertyMetadata(null, OnAudioHelperChanged));

        public IAudioHelper AudioHelper
        {
            get { return (IAudioHelper)GetValue(AudioHelperProperty); }
            set { SetValue(AudioHelperProperty, value); }
        }

        /// <summary>
        /// Detaches this control's handlers from the previous helper before attaching them to the
        /// new one, so a replaced helper no longer triggers redraws here; the final redraw reloads
        /// the new helper's waveform, and does nothing until the new helper reports IsLoad.
        /// </summary>
        static void OnAudioHelperChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SpectrogramControl control = d as SpectrogramControl;
            IAudioHelper oldval = e.OldValue as IAudioHelper;
            if (oldval != null)
            {
                oldval.Loaded -= control.AudioHelper_Loaded;
                oldval.Unloaded -= control.AudioHelper_Unloaded;
                oldval.NewEdit -= control.AudioHelper_NewEdit;
            }
            IAudioHelper newval = e.NewValue as IAudioHelper;
            if (newval != null)
            {
                newval.Loaded += control.AudioHelper_Loaded;
                newval.Unloaded += control.AudioHelper_Unloaded;
                newval.NewEdit += control.AudioHelper_NewEdit;
            }
            control.DrawWaveform(true, false);
        }

        /// <summary>
        /// Forces a reload (reloadWaveform true) without the immediate cached redraw
        /// (whenDelayDrawCache false), so Drawing is raised and IsBusy stays true until the delayed
        /// reload's redraw completes. Invoke runs the redraw on the UI thread whatever thread
        /// raises the event.
        /// </summary>
        private void AudioHelper_NewEdit(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() => DrawWaveform(true, false));
        }

        /// <summary>
        /// Calls DrawWaveform directly when already on the UI thread, otherwise through
        /// Dispatcher.Invoke; either way it is the same forced, non-cached redraw that NewEdit
        /// triggers.
        /// </summary>
        private void AudioHelper_Loaded(object sender, EventArgs e)
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                DrawWaveform(true, false);
            }
            else
                Application.Current.Dispatcher.Invoke(() => DrawWaveform(true, false));
        }

        /// <summary>
        /// Uses the same thread check and forced redraw as AudioHelper_Loaded.
        /// </summary>
        private void AudioHelper_Unloaded(object sender, EventArgs e)
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                DrawWaveform(true, false);
            }
            else
                Application.Current.Dispatcher.Invoke(() => DrawWaveform(true, false));
        }

        #endregion

        #region 属性

        /// <summary>
        /// Brush passed to DrawHelper.DrawSpectrogram with the waveform points; there is no change
        /// callback, so a new brush appears only on the next redraw.
        /// </summary>
        public static readonly DependencyProperty WaveformBrushProperty =
            DependencyProperty.Register("WaveformBrush", typeof(Brush), typeof(SpectrogramControl),
                new PropertyMetadata(Brushes.Green));

        public Brush WaveformBrush
        {
            get { return (Brush)GetValue(WaveformBrushProperty); }
            set { SetValue(WaveformBrushProperty, value); }
        }

        /// <summary>
        /// Brush for the time text that DrawMouseRule draws next to the mouse line.
        /// </summary>
        public static readonly DependencyProperty MouseTipBrushProperty =
            DependencyProperty.Register("MouseTipBrush", typeof(Brush), typeof(SpectrogramControl),
                new PropertyMetadata(Brushes.White));

        public Brush MouseTipBrush
        {
            get { return (Brush)GetValue(MouseTipBrushProperty); }
            set { SetValue(MouseTipBrushProperty, value); }
        }

        /// <summary>
        /// Brush passed to DrawHelper.DrawRule for the time ruler.
        /// </summary>
        public static readonly DependencyProperty RuleBrushProperty =
            DependencyProperty.Register("RuleBrush", typeof(Brush), typeof(SpectrogramControl),
                new PropertyMetadata(Brushes.Black));

        public Brush RuleBrush
        {
            get { return (Brush)GetValue(RuleBrushProperty); }
            set { SetValue(RuleBrushProperty, value); }
        }

        /// <summary>
        /// Brush for the vertical line that follows the mouse, drawn by DrawMouseRule.
        /// </summary>
        public static readonly DependencyProperty MouseRuleBrushProperty =
            DependencyProperty.Register("MouseRuleBrush", typeof(Brush), typeof(SpectrogramControl),
                new PropertyMetadata(Brushes.Yellow));

        public Brush MouseRuleBrush
        {
            get { return (Brush)GetValue(MouseRuleBrushProperty); }
            set { SetValue(MouseRuleBrushProperty, value); }
        }

        /// <summary>
        /// Used twice: the XAML binds the current-time marker's line and triangle to it, and
        /// DrawSelectedRange passes it for the selection mask.
        /// </summary>
        public static readonly DependencyProperty MouseFixRuleBrushProperty =
            DependencyProperty.Register("MouseFixRuleBrush", typeof(Brush), typeof(SpectrogramControl),
                new PropertyMetadata(Brushes.Red));

        public Brush MouseFixRuleBrush
        {
            get { return (Brush)GetValue(MouseFixRuleBrushProperty); }
            set { SetValue(MouseFixRuleBrushProperty, value); }
        }

        /// <summary>
        /// Zoom factor: WaveformWidth is viewport width times ScaleX, so at 2 the waveform is twice
        /// the viewport width and scrolls. Every change forces a reload through OnScaleXChanged.
        /// </summary>
        public static readonly DependencyProperty ScaleXProperty =
            DependencyProperty.Register("ScaleX", typeof(double), typeof(SpectrogramControl),
                new FrameworkPropertyMetadata(1.0, OnScaleXChanged) { BindsTwoWayByDefault = true });

        public double ScaleX
        {
            get { return (double)GetValue(ScaleXProperty); }
            set { SetValue(ScaleXProperty, value); }
        }

        /// <summary>
        /// Passes reloadWaveform true with the default cached mode, so points are rebuilt right
        /// away from the existing items at the new width and drawn, and a reload at the new
        /// resolution is then scheduled on the timer.
        /// </summary>
        static void OnScaleXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SpectrogramControl control = d as SpectrogramControl;

            control.DrawWaveform(true);
        }

        /// <summary>
        /// Only settable inside the control through SetValue in CalcWaveformWidth; the XAML binds
        /// the Border's Width to it, which sets the ScrollViewer's scroll extent.
        /// </summary>
        public static readonly DependencyProperty WaveformWidthProperty =
            DependencyProperty.Register("WaveformWidth", typeof(double), typeof(SpectrogramControl), new PropertyMetadata(0.0));

        public double WaveformWidth
        { get { return (double)GetValue(WaveformWidthProperty); } }

        /// <summary>
        /// Playback position; a change only moves the marker through DrawMouseFixRule, with no
        /// bitmap redraw.
        /// </summary>
        public static readonly DependencyProperty CurrentTimeProperty =
            DependencyProperty.Register("CurrentTime", typeof(TimeSpan), typeof(SpectrogramControl),
                new FrameworkPropertyMetadata(TimeSpan.Zero,
                    OnCurrentTimeChanged) { BindsTwoWayByDefault = true });

        public TimeSpan CurrentTime
        {
            get { return (TimeSpan)GetValue(CurrentTimeProperty); }
            set { SetValue(CurrentTimeProperty, value); }
        }

        static void OnCurrentTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SpectrogramControl control = d as SpectrogramControl;
            control.DrawMouseFixRule();
        }

        /// <summary>
        /// A change of either selection edge redraws only the selection bitmap.
        /// </summary>
        public static readonly DependencyProperty SelectedBeginTimeProperty =
            DependencyProperty.Register("SelectedBeginTime", typeof(TimeSpan), typeof(SpectrogramControl),
                new FrameworkPropertyMetadata(TimeSpan.Zero,
                    OnSelectedBeginTimeChanged) { BindsTwoWayByDefault = true });

        public TimeSpan SelectedBeginTime
        {
            get { return (TimeSpan)GetValue(SelectedBeginTimeProperty); }
            set { SetValue(SelectedBeginTimeProperty, value); }
        }

        static void OnSelectedBeginTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SpectrogramControl control = d as SpectrogramControl;
            control.DrawSelectedRange();
        }

        public static readonly DependencyProperty SelectedEndTimeProperty =
            DependencyProperty.Register("SelectedEndTime", typeof(TimeSpan), typeof(SpectrogramControl),
                new FrameworkPropertyMetadata(TimeSpan.Zero,
                    OnSelectedEndTimeChanged) { BindsTwoWayByDefault = true });

        public TimeSpan SelectedEndTime
        {
            get { return (TimeSpan)GetValue(SelectedEndTimeProperty); }
            set { SetValue(SelectedEndTimeProperty, value); }
        }

        static void OnSelectedEndTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SpectrogramControl control = d as SpectrogramControl;
            control.DrawSelectedRange();
        }

        /// <summary>
        /// Set true by OnDrawing and false by OnDrawCompleted; while true, mouse moves and presses
        /// are ignored and pending mouse-line draws are dropped.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof(bool), typeof(SpectrogramControl),
                new FrameworkPropertyMetadata(false) { BindsTwoWayByDefault = true });

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        /// <summary>
        /// True from a press on the current-time line until any mouse button is released, so bound
        /// code can tell that the position is being dragged.
        /// </summary>
        public static readonly DependencyProperty IsDragTimeSliderProperty =
            DependencyProperty.Register("IsDragTimeSlider", typeof(bool), typeof(SpectrogramControl),
                new FrameworkPropertyMetadata(false) { BindsTwoWayByDefault = true });

        public bool IsDragTimeSlider
        {
            get { return (bool)GetValue(IsDragTimeSliderProperty); }
            set { SetValue(IsDragTimeSliderProperty, value); }
        }

        #endregion

        #region 字段

        /// <summary>
        /// Half of the marker Grid's 12-unit width; translating by x minus 6 centres the 1-unit
        /// line and the triangle tip on x.
        /// </summary>
        const double CurrentTimeMarkerHalfWidth = 6;
        /// <summary>
        /// Debounce timer: DelayDrawWaveform restarts it, so several calls within 200 ms end in a
        /// single reload on the tick.
        /// </summary>
        System.Windows.Threading.DispatcherTimer _timer;
        /// <summary>
        /// Serializes LoadWaveformPoints runs from separate worker tasks so two of them never
        /// rebuild _waveformItems and the point arrays at once.
        /// </summary>
        object _renderLock = new object();
        /// <summary>
        /// With the flag below, coalesces many mouse moves into one draw per Render-priority
        /// dispatcher pass, always using the latest point.
        /// </summary>
        Point? _pendingMouseRulePoint;//鼠标参考线重绘请求的最新坐标
        bool _isMouseRuleDrawScheduled;//标记是否已请求鼠标参考线渲染

        /// <summary>
        /// Upper half of the waveform (zero and positive values), in pixel coordinates across the
        /// full zoomed width, not the viewport.
        /// </summary>
        Point[] _currentPoints1;//当前的图形数据,1
        /// <summary>
        /// Lower half of the waveform (zero and negative values), in the same full-width
        /// coordinates.
        /// </summary>
        Point[] _currentPoints2;//当前的图形数据,2
        /// <summary>
        /// Each of these bitmaps is sized to the viewport; TryCreateNewBitmap replaces one when the
        /// viewport size changes.
        /// </summary>
        WriteableBitmap _writeableBitmap;//绘制频谱的图片源
        WriteableBitmap _ruleWriteableBitmap;//绘制时间刻度的图片源
        WriteableBitmap _mouseRuleWriteableBitmap;//绘制鼠标提示参考线的图片源
        WriteableBitmap _selectRuleWriteableBitmap;//绘制当前选区的图片源
        /// <summary>
        /// Scroll extent width measured after layout, used by BuildPoints; 0 makes
        /// LoadWaveformPoints skip loading.
        /// </summary>
        double _currentWaveformWidth;
        bool _mouseDown = false;//是否按下鼠标左键
        /// <summary>
        /// Code from OnSelectedRangeLine captured at press time, 0 when the press was not on a
        /// line; mouse moves drag the line it names until release.
        /// </summary>
        int _mouseDownOnRuleLineType = 0;//鼠标按下的参考线类型
        WaveformItem[] _waveformItems;//波形数据
        /// <summary>
        /// Hover code from OnSelectedRangeLine; DrawSelectedRange turns it into highlight flags for
        /// the begin and end edges.
        /// </summary>
        int _mouseOverOnRuleLineType = 0;//鼠标悬停的参考线类型

        #endregion

        #region 构造方法

        /// <summary>
        /// The timer is only configured here; DelayDrawWaveform starts it.
        /// </summary>
        public SpectrogramControl()
        {
            InitializeComponent();

            _timer = new System.Windows.Threading.DispatcherTimer();
            scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
            _timer.Tick += DelayRenderTimer_Tick;
            _timer.Interval = TimeSpan.FromMilliseconds(200);
            Loaded += SpectrogramControl_Loaded;
        }

        #endregion

        #region 尝试降低控件大小调整时的白屏卡住时间

        /// <summary>
        /// Stopping first makes the timer fire once per restart. Loading runs on the thread pool so
        /// GetWaveform does not block the UI; the follow-up DrawWaveform with default arguments
        /// normally finds the bitmap sizes unchanged and goes straight to DirectDrawWaveform, which
        /// clears IsBusy.
        /// </summary>
        private void DelayRenderTimer_Tick(object sender, EventArgs e)
        {
            _timer.Stop();
            Task.Run(() =>
            {
                LoadWaveformPoints();
                Application.Current.Dispatcher.Invoke(() => DrawWaveform());
            });
        }

        /// <summary>
        /// A dependency property callback runs only when the value actually changes, so assigning 0
        /// and then the old value makes OnScaleXChanged fire even though the zoom ends up the same.
        /// </summary>
        void UpdateScaleX()
        {
            var oldval = ScaleX;
            ScaleX = 0;
            ScaleX = oldval;
        }
        #endregion

        #region 鼠标时间线调整

        /// <summary>
        /// 鼠标移动到时间参考线上
        /// 1：播放起始点
        /// 2：播放结束点
        /// 3：当前时间点
        /// </summary>
        /// <param name="mousePoint"></param>
        /// <returns></returns>
        int OnSelectedRangeLine(Point mousePoint)
        {
            //总时长
            var totalTime = AudioHelper?.TotalTime ?? TimeSpan.Zero;
            //判断鼠标是否按在选区遮罩左右边框上
            if (_selectRuleWriteableBitmap != null && totalTime > TimeSpan.Zero && _currentWaveformWidth > 0)
            {
                // Adding the scroll offset turns the viewport X into full-width coordinates.
                // Example: offset 60, mouse X 150 gives 210; with total 100 s, full width 2000
                // and begin at 10 s the begin line is at 200, and 10 units apart is outside the
                // 5-unit tolerance. The full width is the scroll extent the lines are drawn on.
                double mouseX = mousePoint.X + scrollViewer.HorizontalOffset;
                double startTimeX = SelectedBeginTime.TotalSeconds / totalTime.TotalSeconds * _currentWaveformWidth;
                // Begin is tested before end, so when both edges lie within 5 units of the mouse
                // the begin line wins.
                if (Math.Abs(mouseX - startTimeX) <= 5) return 1;
                double endTimeX = SelectedEndTime.TotalSeconds / totalTime.TotalSeconds * _currentWaveformWidth;
                if (Math.Abs(mouseX - endTimeX) <= 5) return 2;
                double currentTimeX = CurrentTime.TotalSeconds / totalTime.TotalSeconds * _currentWaveformWidth;
                // The current-time line gets a wider 10-unit tolerance and is matched only when
                // neither edge was.
                if (Math.Abs(mouseX - currentTimeX) <= 10) return 3;
            }
            return 0;
        }

        /// <summary>
        /// 鼠标是否在图片区域上
        /// </summary>
        /// <param name="mousePoint"></param>
        /// <returns></returns>
        bool InImageRegion(Point mousePoint)
        {
            // Excludes a 24-unit strip at the bottom of the viewport, so moves and presses there
            // neither draw the mouse line nor change the selection.
            if (mousePoint.Y >= 0 && mousePoint.Y <= scrollViewer.ViewportHeight - 24
                && mousePoint.X >= 0 && mousePoint.X <= scrollViewer.ViewportWidth)
                return true;
            return false;
        }
        #endregion

        #region 事件响应

        /// <summary>
        /// Forces the ScaleX callback once the control is loaded so the width and points are
        /// computed from a real viewport size.
        /// </summary>
        void SpectrogramControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateScaleX();
        }

        /// <summary>
        /// Only horizontal scrolling changes what is visible; with default arguments and unchanged
        /// bitmap sizes this just cuts the new slice from the existing points.
        /// </summary>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.HorizontalChange != 0)
                DrawWaveform();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
        }

        /// <summary>
        /// UpdateScaleX forces a reload for the new viewport width, then DrawWaveform draws; a
        /// changed viewport size also makes TryCreateNewBitmap reallocate the bitmaps.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            UpdateScaleX();
            DrawWaveform();
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            //判断是否繁忙
            if (IsBusy) return;

            //获取当前鼠标坐标，相对于绘图区域
            Point mousePoint = e.GetPosition(scrollViewer);

            //判断当前是否在绘图区
            if (InImageRegion(mousePoint))
            {
                //绘制鼠标参考线
                RequestMouseRuleDraw(mousePoint);

                //记录以前的鼠标悬停参考线类型
                int oldMouseOverType = _mouseOverOnRuleLineType;

                // Re-hit-tested on every move, so the cursor and the edge highlight follow the
                // lines as they move.
                _mouseOverOnRuleLineType = OnSelectedRangeLine(mousePoint);

                //设置鼠标样式
                if (_mouseOverOnRuleLineType == 0)
                {
                    if (this.Cursor != Cursors.Arrow)
                        this.Cursor = Cursors.Arrow;
                }
                else
                {
                    if (this.Cursor != Cursors.SizeWE)
                        this.Cursor = Cursors.SizeWE;
                }

                //当鼠标悬停参考线类型发生改变时，重绘
                if (oldMouseOverType != _mouseOverOnRuleLineType)
                {
                    // The mask is redrawn only when the hover code changes, not on every move.
                    DrawSelectedRange();
                }

                //如果已经按下鼠标左键
                if (_mouseDownOnRuleLineType != 0)
                {
                    //已经按下鼠标左键
                    if (_mouseDown)
                    {
                        // The line code is mapped onto MouseButton values that SelectTime uses as
                        // selectors (Left begin, Right end, Middle current); the button actually
                        // pressed plays no part.
                        if (_mouseDownOnRuleLineType == 1)
                            //判断鼠标按下在起始点参考线
                            SelectTime(mousePoint, MouseButton.Left);
                        else if (_mouseDownOnRuleLineType == 3)
                            //判断鼠标按下在当前时间点参考线
                            SelectTime(mousePoint, MouseButton.Middle);
                        else if (_mouseDownOnRuleLineType == 2)
                            //判断鼠标按下在结束点参考线
                            SelectTime(mousePoint, MouseButton.Right);
                    }
                }
            }
            else
            {
                //鼠标拖动到图形区域外时，取消显示
                ClearPendingMouseRule();
                // Leaving the region clears the hover code and redraws, so no edge stays
                // highlighted.
                if (_mouseOverOnRuleLineType != 0)
                {
                    _mouseOverOnRuleLineType = 0;
                    DrawSelectedRange();
                }
            }
        }

        /// <summary>
        /// Only the newest point is kept; while a draw is already queued, further moves just
        /// overwrite it.
        /// </summary>
        private void RequestMouseRuleDraw(Point mousePoint)
        {
            _pendingMouseRulePoint = mousePoint;

            if (_isMouseRuleDrawScheduled)
                return;

            _isMouseRuleDrawScheduled = true;
            // Render priority batches the draw with the dispatcher's render pass instead of
            // drawing inside each move event.
            Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)DrawPendingMouseRule);
        }

        /// <summary>
        /// The flag is cleared before drawing so later moves can queue again. Busy state and region
        /// are checked again because they may have changed since the request.
        /// </summary>
        private void DrawPendingMouseRule()
        {
            _isMouseRuleDrawScheduled = false;
            var mousePoint = _pendingMouseRulePoint;
            _pendingMouseRulePoint = null;

            if (mousePoint == null || IsBusy || !InImageRegion(mousePoint.Value))
                return;

            DrawMouseRule(mousePoint.Value);
        }

        /// <summary>
        /// Nulling the pending point makes an already queued draw do nothing, so the line cleared
        /// here is not redrawn afterwards.
        /// </summary>
        private void ClearPendingMouseRule()
        {
            _pendingMouseRulePoint = null;
            DrawHelper.ClearImage(_mouseRuleWriteableBitmap);
        }

        /// <summary>
        /// A press on a line keeps its line code while the button is held, so the drag can go on;
        /// otherwise the press state is dropped.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            if (!_mouseDown)
                _mouseDownOnRuleLineType = 0;


            ClearPendingMouseRule();

            //判断鼠标悬停参考线类型
            if (_mouseOverOnRuleLineType != 0)
            {
                _mouseOverOnRuleLineType = 0;
                DrawSelectedRange();
            }
        }

        /// <summary>
        /// Handles every mouse button. The mouse is captured only when the press is on a line, so
        /// dragging keeps receiving moves outside the control.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            //判断是否繁忙
            if (IsBusy) return;

            //获取当前鼠标坐标，相对于绘图区域
            Point mousePoint = e.GetPosition(scrollViewer);
            // A press outside the drawing region leaves _mouseDown false, so later moves do not
            // drag anything.
            _mouseDown = InImageRegion(mousePoint);
            //判断当前是否在参考线上
            _mouseDownOnRuleLineType = OnSelectedRangeLine(mousePoint);
            //判断鼠标是否按下在可使用的参考线上
            if (_mouseDownOnRuleLineType != 0)
                this.CaptureMouse();//捕获鼠标
            if (_mouseDownOnRuleLineType == 3)
                IsDragTimeSlider = true;    //处于拖动播放进度中
            // A press inside the region but off every line extends the selection to the press
            // point; a press inside the current selection changes nothing.
            if (_mouseDown && _mouseDownOnRuleLineType == 0)
            {
                //鼠标按在起始点和结束点之外时
                //直接选中起始点或结束点
                SelectBeginOrEndTime(mousePoint);
            }
        }

        /// <summary>
        /// Any button release ends every drag state and the capture.
        /// </summary>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);

            _mouseDown = false;
            _mouseDownOnRuleLineType = 0;
            if (this.IsMouseCaptured)
                this.ReleaseMouseCapture();

            IsDragTimeSlider = false;
        }

        /// <summary>
        /// 当在选区线上时按下鼠标时，根据鼠标当前位置设置参考线
        /// </summary>
        /// <param name="mousePoint">鼠标坐标</param>
        /// <param name="mouseButton">按下的按键</param>
        void SelectTime(Point mousePoint, MouseButton mouseButton)
        {
            // Time is x over the full width times the total time. Example: full width 2000, total
            // 100 s, offset 500, mouse X 300 gives x 800 and 40 s.
            if (AudioHelper == null) return;

            //计算控件总宽度
            double width = scrollViewer.ScrollableWidth + scrollViewer.ViewportWidth;
            //当前鼠标坐标
            double x = scrollViewer.HorizontalOffset + mousePoint.X;

            //判断鼠标当前坐标点在控件内
            if (x >= 0 && x <= width)
            {
                // Begin is accepted only if it is not after end, and end only if it is not before
                // begin, so dragging an edge past the other stops updating it; the current time is
                // not limited this way.
                var time = TimeSpan.FromSeconds((x / width) * AudioHelper.TotalTime.TotalSeconds);
                if (mouseButton == MouseButton.Left && time <= SelectedEndTime)
                {
                    //设置起始点
                    SelectedBeginTime = time;
                }
                else if (mouseButton == MouseButton.Right && time >= SelectedBeginTime)
                {
                    //设置结束点
                    SelectedEndTime = time;
                }
                else if (mouseButton == MouseButton.Middle)
                {
                    //设置当前点
                    CurrentTime = time;
                }
            }
        }

        /// <summary>
        /// 根据鼠标直接设置给起始点和结束点
        /// </summary>
        /// <param name="mousePoint"></param>
        void SelectBeginOrEndTime(Point mousePoint)
        {
            // Uses the same x-to-time mapping as SelectTime. A time before begin moves begin
            // there, a time after end moves end there, and a time between them changes nothing.
            if (AudioHelper == null) return;

            //计算控件总宽度
            double width = scrollViewer.ScrollableWidth + scrollViewer.ViewportWidth;
            //当前鼠标坐标
            double x = scrollViewer.HorizontalOffset + mousePoint.X;

            //判断鼠标当前坐标点在控件内
            if (x >= 0 && x <= width)
            {
                var time = TimeSpan.FromSeconds((x / width) * AudioHelper.TotalTime.TotalSeconds);

                //在选区之外时，直接将起始点或结束点扩展到鼠标所在位置
                if (time < SelectedBeginTime)
                    SelectedBeginTime = time;
                else if (time > SelectedEndTime)
                    SelectedEndTime = time;
            }
        }
        #endregion

        #region 繁忙状态设置
        /// <summary>
        /// Calls itself again on the UI thread through Invoke, because IsBusy is a dependency
        /// property and must be set on the thread that owns the control.
        /// </summary>
        void SetBusyState(bool isBusy)
        {
            //判断主线程是否可以访问UI元素
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                //主线程进行显示操作
                Application.Current.Dispatcher.Invoke(() =>
                {
                    //切换到主线程设置繁忙状态
                    SetBusyState(isBusy);
                });
            }
            else
                IsBusy = isBusy;
        }
        #endregion

        #region 缩放管理
        /// <summary>
        /// UpdateLayout before reading ViewportWidth so it is current. Setting WaveformWidth
        /// resizes the Border through its binding, and the second UpdateLayout makes the new extent
        /// readable. Example: viewport 800 at ScaleX 3 gives a 2400 Border, ScrollableWidth 1600
        /// and a recorded width of 2400. Below ScaleX 1 ScrollableWidth is 0 and the recorded width
        /// is the viewport width.
        /// </summary>
        void CalcWaveformWidth()
        {
            scrollViewer.UpdateLayout();
            //计算控件基本宽度
            double width = scrollViewer.ViewportWidth * ScaleX;

            SetValue(WaveformWidthProperty, width);

            //计算控件总宽度
            scrollViewer.UpdateLayout();
            //缩放后的宽度
            //记录
            _currentWaveformWidth = scrollViewer.ScrollableWidth + scrollViewer.ViewportWidth;
        }
        #endregion

        #region 加载波形图形数据
        /// <summary>
        /// Runs on a worker thread, so AudioHelper and the layout are read through
        /// Dispatcher.Invoke. When the width is 0 or an exception occurs, the earlier points stay
        /// in place.
        /// </summary>
        void LoadWaveformPoints()
        {
            var audioHelper = Application.Current.Dispatcher.Invoke(() => AudioHelper);
            if (audioHelper == null)
                return;
            lock (_renderLock)
            {
                try
                {
                    //获取用于显示的波形线圈宽度
                    Application.Current.Dispatcher.Invoke(() => CalcWaveformWidth());
                    double waveformWidth = _currentWaveformWidth;
                    if (waveformWidth == 0)
                    {
                        return;
                    }
                    // The helper is asked for waveform items for the current full width in units.
                    _waveformItems = audioHelper.GetWaveform(waveformWidth).ToArray();
                    if (_waveformItems == null)
                        return;

                    //处理图片
                    BuildPoints(waveformWidth);
                }
                catch { }
            }
        }

        /// <summary>
        /// Called from the worker in LoadWaveformPoints and from the UI thread in DrawWaveform;
        /// Dispatcher.Invoke runs the reads directly when already on the UI thread.
        /// </summary>
        void BuildPoints(double waveformWidth)
        {
            if (_waveformItems == null || waveformWidth <= 0)
                return;
            var audioHelper = Application.Current.Dispatcher.Invoke(() => AudioHelper);
            //image控件的高度，取滚动岛的可视区域高度
            double imageHeight = Application.Current.Dispatcher.Invoke(() => scrollViewer.ViewportHeight);
            //绘图中线
            double halfImageHeight = imageHeight / 2;
            //总时长数值
            double totalSeconds = audioHelper.TotalTime.TotalSeconds;

            //计算图形数据
            List<Point> upperPoints = new List<Point>();
            List<Point> lowerPoints = new List<Point>();
            foreach (var item in _waveformItems)
            {
                //当前点所在时间轴百分比*线圈宽度
                double x = (item.Time.TotalSeconds / totalSeconds) * waveformWidth;
                // Example with ViewportHeight 200, so the centre line is at 100: value 0.5 gives y
                // 50 in the upper list, value -0.5 gives y 150 in the lower list, and 0 lands at
                // 100 in both lists. A 30 s item of a 120 s clip at width 2400 gets x 600.
                if (item.Value == 0)
                {
                    upperPoints.Add(new Point(x, halfImageHeight));
                    lowerPoints.Add(new Point(x, halfImageHeight));
                }
                else if (item.Value < 0)
                {
                    //从中线连接到下方
                    var y = (1 + Math.Abs(item.Value)) * halfImageHeight;
                    lowerPoints.Add(new Point(x, y));
                }
                else
                {
                    //直接从中线连接到上方
                    var y = (1 - item.Value) * halfImageHeight;
                    upperPoints.Add(new Point(x, y));
                }
            }

            //转换为数组并赋值到当前数据
            //加下面2行为了防止切换数据时报错
            _currentPoints1 = upperPoints.ToArray();
            _currentPoints2 = lowerPoints.ToArray();
        }

        //只截取当前视口实际对应的时间范围
        Point[] GetViewportWaveformPoints()
        {
            // Returns null until both point arrays and the waveform bitmap exist, and then
            // DirectDrawWaveform skips the waveform layer.
            if (_currentPoints1 == null ||
                _currentPoints2 == null
                || _writeableBitmap == null)
                return null;

            // UpdateLayout first so the offset and extent read below reflect the latest scroll and
            // size.
            scrollViewer.UpdateLayout();
            //计算控件总宽度
            //缩放后的宽度
            double width = scrollViewer.ScrollableWidth + scrollViewer.ViewportWidth;

            double imageheight = scrollViewer.ViewportHeight;
            double halfImageHeight = imageheight / 2;
            double offsetX = scrollViewer.HorizontalOffset;
            double rightX = offsetX + width;

            //截取当前视口内的点
            var viewportPoints1 = _currentPoints1
                .Where(p => p.X >= offsetX && p.X <= rightX)
                .Select(p => new Point(p.X - offsetX, p.Y))
                .ToList();

            var viewportPoints2 = _currentPoints2
                .Where(p => p.X >= offsetX && p.X <= rightX)
                .Select(p => new Point(p.X - offsetX, p.Y))
                .ToList();

            //首尾各插入一个开头和结尾的线圈数据
            var first1 = viewportPoints1.FirstOrDefault().X;
            var first2 = viewportPoints2.FirstOrDefault().X;
            // Each half starts and ends on the centre line and returns to its first X, closing its
            // outline. Example: upper points at X 10 to 50 become (10,mid), points..., (50,mid),
            // (10,mid). An empty half yields only centre-line points at X 0, since FirstOrDefault
            // returns a default Point.
            viewportPoints1.Insert(0, new Point(first1, halfImageHeight));
            viewportPoints2.Insert(0, new Point(first2, halfImageHeight));

            var last1 = viewportPoints1.LastOrDefault().X;
            var last2 = viewportPoints2.LastOrDefault().X;
            viewportPoints1.Add(new Point(last1, halfImageHeight));
            viewportPoints2.Add(new Point(last2, halfImageHeight));
            viewportPoints1.Add(new Point(first1, halfImageHeight));
            viewportPoints2.Add(new Point(first2, halfImageHeight));

            // Both outlines go to DrawHelper.DrawSpectrogram as one array, upper half first.
            return viewportPoints1.Concat(viewportPoints2).ToArray();
        }

        #endregion

        #region 绘制图形

        /// <summary>
        /// 重绘波形图形
        /// </summary>
        /// <param name="reloadWaveform">是否重新加载波形线圈数据</param>
        /// <param name="whenDelayDrawCache">配合延时加载波形线圈数据</param>
        void DrawWaveform(bool reloadWaveform = false, bool whenDelayDrawCache = true)
        {
            // Flow: a new bitmap size or a forced reload leads to the timer-delayed reload; in
            // cached mode the view is also updated at once from the existing items at the new
            // width. Otherwise only the visible slice is redrawn. Without cached mode OnDrawing
            // sets IsBusy, which the redraw after the timer tick clears.
            if (AudioHelper == null)
                return;

            if (!AudioHelper.IsLoad)
                return;

            //非缓冲模式
            if (!whenDelayDrawCache)
                OnDrawing();

            try
            {
                //有大小发生改变时，重新创建WriteableBitmap实例
                bool bitmapRecreated = TryCreateNewBitmap(ref _writeableBitmap);

                //image源是否发生改变
                if (bitmapRecreated)
                    image.Source = _writeableBitmap;

                if (bitmapRecreated || reloadWaveform)
                {
                    //重新加载波形线圈数据
                    if (whenDelayDrawCache)
                    {
                        CalcWaveformWidth();
                        BuildPoints(_currentWaveformWidth);
                        DirectDrawWaveform();
                    }
                    // Restarts the debounce timer whenever sizes changed or a reload was
                    // requested, in both modes.
                    DelayDrawWaveform();
                }
                else
                    DirectDrawWaveform();
            }
            catch { }
        }

        /// <summary>
        /// 直接绘制
        /// </summary>
        void DirectDrawWaveform()
        {
            // Redraws the waveform, ruler, current-time marker and selection; stacking comes from
            // the XAML order of the images, not this call order. OnDrawCompleted runs after the
            // try block, so IsBusy is cleared even when drawing throws.
            try
            {
                //获取需要的波形线圈数据
                var densePoints = GetViewportWaveformPoints();
                if (densePoints != null)
                {
                    //绘制频谱
                    DrawHelper.DrawSpectrogram(_writeableBitmap, densePoints, WaveformBrush);
                }
                //绘制时间参考线
                DrawRule();
                //绘制当前时间参考线
                DrawMouseFixRule();
                //绘制当前选区遮罩
                DrawSelectedRange();
            }
            catch { }
            OnDrawCompleted();
        }
        /// <summary>
        /// The ruler gets the full width and the scroll offset along with the total time, so
        /// DrawHelper.DrawRule can place ticks for the visible part.
        /// </summary>
        void DrawRule()
        {
            if (TryCreateNewBitmap(ref _ruleWriteableBitmap))
                rulerImage.Source = _ruleWriteableBitmap;

            //计算控件总宽度
            double width = scrollViewer.ScrollableWidth + scrollViewer.ViewportWidth;

            DrawHelper.DrawRule(_ruleWriteableBitmap, RuleBrush, width, scrollViewer.HorizontalOffset, AudioHelper.TotalTime);
        }

        /// <summary>
        /// Hides the marker without a helper or with zero total time. Example: current 25 s of 100
        /// s, full width 3200 and offset 600 give x 200, so the marker Grid is translated to 194;
        /// any x outside the viewport hides it.
        /// </summary>
        void DrawMouseFixRule()
        {
            if (AudioHelper == null)
            {
                currentTimeMarker.Visibility = Visibility.Collapsed;
                return;
            }

            var totalTime = AudioHelper.TotalTime;
            if (totalTime == TimeSpan.Zero)
            {
                currentTimeMarker.Visibility = Visibility.Collapsed;
                return;
            }

            //计算控件总宽度
            //缩放后的宽度
            double width = scrollViewer.ScrollableWidth + scrollViewer.ViewportWidth;
            double x = (CurrentTime.TotalSeconds / totalTime.TotalSeconds) * width
                       - scrollViewer.HorizontalOffset;

            if (x < 0 || x > scrollViewer.ViewportWidth)
            {
                currentTimeMarker.Visibility = Visibility.Collapsed;
                return;
            }

            currentTimeMarkerTransform.X = x - CurrentTimeMarkerHalfWidth;
            currentTimeMarker.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Maps the mouse to a time like SelectTime, caps it at the total time, and draws the line
        /// with a label made from the time's MusicTimeToString text.
        /// </summary>
        void DrawMouseRule(Point mousePoint)
        {
            if (AudioHelper == null) return;

            //总时长
            var totalTime = AudioHelper.TotalTime;
            if (totalTime == TimeSpan.Zero)
                return;

            if (TryCreateNewBitmap(ref _mouseRuleWriteableBitmap))
                mouseRulerImage.Source = _mouseRuleWriteableBitmap;

            //计算控件总宽度
            double width = scrollViewer.ScrollableWidth + scrollViewer.ViewportWidth;

            //当前鼠标坐标
            double x = scrollViewer.HorizontalOffset + mousePoint.X;

            //判断鼠标当前坐标点在控件内
            if (x >= 0 && x <= width)
            {
                //计算当前点的时间
                var time = TimeSpan.FromSeconds((x / width) * totalTime.TotalSeconds);

                //不能超过总时长
                if (time > totalTime)
                    time = totalTime;

                //绘制鼠标所在的时间
                string content = "时间：" + time.MusicTimeToString();

                //绘制鼠标时间参考线
                DrawHelper.DrawMouseRule(_mouseRuleWriteableBitmap, MouseRuleBrush, MouseTipBrush, mousePoint, content, false, 0.5);
            }
        }

        /// <summary>
        /// Edge positions are in full-width coordinates and the scroll offset is passed with them;
        /// the last two arguments tell DrawHelper whether the mouse is over the begin or the end
        /// edge.
        /// </summary>
        void DrawSelectedRange()
        {
            if (AudioHelper == null) return;

            //总时长
            var totalTime = AudioHelper.TotalTime;
            if (totalTime == TimeSpan.Zero)
                return;

            if (TryCreateNewBitmap(ref _selectRuleWriteableBitmap))
                selectRulerImage.Source = _selectRuleWriteableBitmap;

            //计算控件总宽度
            double width = scrollViewer.ScrollableWidth + scrollViewer.ViewportWidth;

            //当前选区起始坐标点
            double x1 = (SelectedBeginTime.TotalSeconds / totalTime.TotalSeconds) * width;
            double x2 = (SelectedEndTime.TotalSeconds / totalTime.TotalSeconds) * width;

            DrawHelper.DrawSelectedRange(_selectRuleWriteableBitmap, MouseFixRuleBrush, scrollViewer.HorizontalOffset, width, x1, x2, 0.2, _mouseOverOnRuleLineType == 1, _mouseOverOnRuleLineType == 2);
        }
        #endregion

        #region 初始化绘图资源
        /// <summary>
        /// Returns true only when it allocated a new bitmap; for a NaN, infinite or non-positive
        /// viewport it returns false and leaves the bitmap as it was, possibly null. Sizes are
        /// compared after DrawHelper.UnitsToPixels conversion against the bitmap's pixel size, and
        /// callers must reassign Image.Source on true.
        /// </summary>
        bool TryCreateNewBitmap(ref WriteableBitmap bitmap)
        {
            //计算控件宽度
            //滚动浏览器区域宽度
            double viewPortWidth = scrollViewer.ViewportWidth;
            //image控件的高度，取滚动岛的可视区域高度
            double imageHeight = scrollViewer.ViewportHeight;

            //检测是否数据发生变化
            if (double.IsNaN(viewPortWidth) || double.IsInfinity(viewPortWidth)
                || double.IsNaN(imageHeight) || double.IsInfinity(imageHeight)
                || viewPortWidth <= 0 || imageHeight <= 0)
                return false;

            if (bitmap == null || DrawHelper.UnitsToPixels(viewPortWidth) != bitmap.PixelWidth ||
                DrawHelper.UnitsToPixels(imageHeight) != bitmap.PixelHeight)
            {
                bitmap = DrawHelper.CreateWriteableBitmap(viewPortWidth, imageHeight);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 延时加载波形线圈
        /// </summary>
        void DelayDrawWaveform()
        {
            // Stop then Start restarts the 200 ms countdown, so the tick comes only after calls
            // stop for that long.
            _timer.Stop();
            _timer.Start();
        }
        #endregion
    }
}

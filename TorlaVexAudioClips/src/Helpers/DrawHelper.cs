/*
 * Draws SpectrogramControl's layers into WriteableBitmaps sized in pixels at the system DPI, so an
 * Image with Stretch None shows them at the viewport's size in units. Each draw renders a
 * DrawingVisual (in units) into a RenderTargetBitmap and copies its pixels over the whole bitmap,
 * replacing what was drawn before.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TorlaVex.AudioClips.Helpers
{
    /// <summary>
    /// 绘图帮助类：波形、时间刻度、鼠标参考线与选区
    /// </summary>
    public static class DrawHelper
    {
        /// <summary>
        /// 系统 DPI（未挂到窗口上的视觉对象取系统 DPI）
        /// </summary>
        private static readonly DpiScale r_dpi = VisualTreeHelper.GetDpi(new DrawingVisual());

        /// <summary>
        /// 设备无关单位转为像素
        /// </summary>
        public static int UnitsToPixels(double units)
        {
            // Rounds to the nearest whole pixel using the horizontal scale for both axes. For
            // example, 100 units at a scale of 1.5 gives 150 pixels.
            return (int)Math.Round(units * r_dpi.DpiScaleX);
        }

        /// <summary>
        /// 创建按系统 DPI 显示为指定单位大小的透明图片
        /// </summary>
        public static WriteableBitmap CreateWriteableBitmap(double width, double height)
        {
            // The bitmap's DPI is set to the system's, so WPF lays out its rounded pixel size at
            // about the requested unit size. Pbgra32 matches the buffer Render copies, at four
            // bytes a pixel.
            return new WriteableBitmap(UnitsToPixels(width), UnitsToPixels(height), r_dpi.PixelsPerInchX, r_dpi.PixelsPerInchY, PixelFormats.Pbgra32, null);
        }

        /// <summary>
        /// 清空图片（图片尚未创建时不处理）
        /// </summary>
        public static void ClearImage(WriteableBitmap bitmap)
        {
            // An empty drawing renders fully transparent pixels, and Render writes them over the
            // whole bitmap.
            if (bitmap != null)
                Render(bitmap, dc => { });
        }

        /// <summary>
        /// 绘制波形：points 为上半部与下半部两段闭合轮廓，依次填充
        /// </summary>
        public static void DrawSpectrogram(WriteableBitmap bitmap, Point[] points, Brush brush)
        {
            var geometry = new StreamGeometry();
            using (var context = geometry.Open())
            {
                // The figure starts at the first point, filled and closed, so the last point joins
                // back to it. An empty array throws here.
                context.BeginFigure(points[0], true, true);
                // All remaining points are joined into one stroked polyline.
                context.PolyLineTo(points.Skip(1).ToArray(), true, false);
            }
            // The fill and a one-unit outline use the same brush.
            Render(bitmap, dc => dc.DrawGeometry(brush, new Pen(brush, 1), geometry));
        }

        /// <summary>
        /// 在底部 24 单位内绘制当前可见部分的时间刻度
        /// </summary>
        /// <param name="width">缩放后的总宽度</param>
        /// <param name="offset">水平滚动偏移</param>
        /// <param name="totalTime">总时长</param>
        public static void DrawRule(WriteableBitmap bitmap, Brush brush, double width, double offset, TimeSpan totalTime)
        {
            // Units per second across the zoomed width. For example, 6000 units for 60 s gives
            // 100.
            double pixelsPerSecond = width / totalTime.TotalSeconds;
            //刻度间隔：两刻度相距不少于 100 单位的最小间隔
            double step = new[] { 0.1, 0.5, 1, 5, 10, 30, 60, 300, 600, 1800 }.Where(s => s * pixelsPerSecond >= 100).DefaultIfEmpty(3600).First();
            // Height is in device-independent units, so the ruler always takes the bottom 24
            // units, whatever the DPI.
            double top = bitmap.Height - 24;
            var pen = new Pen(brush, 1);
            Render(bitmap, dc =>
            {
                // The baseline runs across the full width at the top of the ruler band.
                dc.DrawLine(pen, new Point(0, top), new Point(bitmap.Width, top));
                // At 100 units per second the step is 1 s, since 0.1 and 0.5 give gaps under 100
                // units. If no step reaches 100 units, 3600 s is used. The loop starts at the last
                // tick at or before the view's left edge: with offset 250 it starts at i = 2 (x =
                // -50), so a partly visible label still shows.
                for (long i = (long)Math.Floor(offset / pixelsPerSecond / step); i * step <= (offset + bitmap.Width) / pixelsPerSecond; i++)
                {
                    // This turns the tick's time back into view coordinates by removing the scroll
                    // offset.
                    double x = i * step * pixelsPerSecond - offset;
                    dc.DrawLine(pen, new Point(x, top), new Point(x, top + 6));
                    // The label reads hours:minutes:seconds.tenths and sits 2 units right of the
                    // tick, below the baseline.
                    dc.DrawText(CreateText(TimeSpan.FromSeconds(i * step).ToString(@"hh\:mm\:ss\.f"), brush), new Point(x + 2, top + 6));
                }
            });
        }

        /// <summary>
        /// 绘制鼠标所在位置的竖直参考线与时间提示
        /// </summary>
        /// <param name="showHorizontalLine">是否同时绘制水平参考线</param>
        /// <param name="opacity">参考线透明度</param>
        public static void DrawMouseRule(WriteableBitmap bitmap, Brush lineBrush, Brush tipBrush, Point point, string content, bool showHorizontalLine, double opacity)
        {
            var pen = new Pen(lineBrush, 1);
            var text = CreateText(content, tipBrush);
            Render(bitmap, dc =>
            {
                // The opacity applies only to the lines; Pop comes before the text, so the time
                // tip stays opaque.
                dc.PushOpacity(opacity);
                dc.DrawLine(pen, new Point(point.X, 0), new Point(point.X, bitmap.Height));
                if (showHorizontalLine)
                    dc.DrawLine(pen, new Point(0, point.Y), new Point(bitmap.Width, point.Y));
                dc.Pop();
                //提示靠右显示，超出右边界时改到左侧
                dc.DrawText(text, new Point(point.X + 4 + text.Width > bitmap.Width ? point.X - 4 - text.Width : point.X + 4, 4));
            });
        }

        /// <summary>
        /// 绘制选区遮罩与左右边框，鼠标悬停的边框加粗
        /// </summary>
        /// <param name="offset">水平滚动偏移</param>
        /// <param name="width">缩放后的总宽度</param>
        /// <param name="x1">起始点（总宽度坐标）</param>
        /// <param name="x2">结束点（总宽度坐标）</param>
        /// <param name="opacity">遮罩透明度</param>
        public static void DrawSelectedRange(WriteableBitmap bitmap, Brush brush, double offset, double width, double x1, double x2, double opacity, bool highlightBegin, bool highlightEnd)
        {
            // Both ends move from total-width coordinates into the visible view.
            double left = x1 - offset, right = x2 - offset;
            Render(bitmap, dc =>
            {
                dc.PushOpacity(opacity);
                // Rect built from two corners is normalized, so the mask still fills if x2 lies
                // left of x1.
                dc.DrawRectangle(brush, null, new Rect(new Point(left, 0), new Point(right, bitmap.Height)));
                dc.Pop();
                // The borders are drawn after Pop at full opacity, 3 units wide when hovered and 1
                // otherwise.
                dc.DrawLine(new Pen(brush, highlightBegin ? 3 : 1), new Point(left, 0), new Point(left, bitmap.Height));
                dc.DrawLine(new Pen(brush, highlightEnd ? 3 : 1), new Point(right, 0), new Point(right, bitmap.Height));
            });
        }

        /// <summary>
        /// 以设备无关单位绘制，再将像素整体写入图片
        /// </summary>
        private static void Render(WriteableBitmap bitmap, Action<DrawingContext> draw)
        {
            // Drawing happens in units. The target below has the bitmap's pixel size and DPI, so
            // units scale to pixels when it renders.
            var visual = new DrawingVisual();
            using (var dc = visual.RenderOpen())
                draw(dc);
            var target = new RenderTargetBitmap(bitmap.PixelWidth, bitmap.PixelHeight, bitmap.DpiX, bitmap.DpiY, PixelFormats.Pbgra32);
            target.Render(visual);
            // The buffer covers every pixel at 4 bytes each, so each call replaces the whole
            // bitmap instead of drawing over it.
            var pixels = new byte[bitmap.PixelWidth * bitmap.PixelHeight * 4];
            target.CopyPixels(pixels, bitmap.PixelWidth * 4, 0);
            bitmap.WritePixels(new Int32Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight), pixels, bitmap.PixelWidth * 4, 0);
        }

        /// <summary>
        /// 创建 12 号字的提示文字
        /// </summary>
        private static FormattedText CreateText(string content, Brush brush)
        {
            // PixelsPerDip comes from the system DPI, so the text is laid out for the same scale
            // as the bitmaps.
            return new FormattedText(content, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Microsoft YaHei"), 12, brush, r_dpi.PixelsPerDip);
        }
    }
}

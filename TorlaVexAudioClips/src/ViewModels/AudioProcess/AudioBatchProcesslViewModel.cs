/*
 * Runs queued audio conversion jobs on one long-lived background thread, keeping at most
 * MaxConcurrentTaskCount of them in progress, and supplies the export format choices those jobs
 * read. StartTask, StartAllTasks and DeleteTask change the waiting queue and signal a shared
 * AutoResetEvent. The worker thread wakes, moves a task from TaskQueue into ConvertingQueue under
 * LockObj and calls Execute. Execute awaits the subclass's StartProcess, sets the task's final
 * status, removes it from ConvertingQueue and signals again so the next waiting task can start.
 * Merge tools skip this queue and hand the whole task collection to a second Execute overload.
 * SetExportFormat fills ten export formats at construction, and GetSettings turns the current
 * selections into a SaveSettings object, sending a value of 0 as null.
 */
using Torlavex.Models.Account;
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.IViewModels.AudioProcess;
using TorlaVex.AudioClips.Models;
using TorlaVex.AudioClips.Views.AudioProcess;
using TorlaVex.AudioClips.Windows;
using TorlaVex.AudioClips.Windows.SettingWindow;
using TorlaVexUI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Torlavex.Common;
using TorlaVex.AppCommon;
using Torlavex.AppBase;
using System.Media;
using Torlavex.AppBase.Common;

namespace TorlaVex.AudioClips.ViewModels.AudioProcess
{
    /// <summary>
    /// Base class for batch tool screens. A subclass must name the worker thread and perform one
    /// conversion in StartProcess; it may also override the merge overload and the two checks.
    /// Creating an instance starts its worker thread at once, so each instance owns one thread that
    /// runs for the rest of the process.
    /// </summary>
    public abstract class AudioBatchProcesslViewModel : AudioProcessViewModelBase
    {
        /// <summary>
        /// Holds 8000, the default AMR sample rate.
        /// </summary>
        private const int AmrDefaultSampleRate = 8000;
        /// <summary>
        /// The channel value AMR selects by default. It must match a value in the AMR channel list,
        /// which holds 0 and 1; otherwise FirstOrDefault leaves the selection null.
        /// </summary>
        private const int AmrDefaultChannelCount = 1;
        private ExportTypeItem _selectedExportTypeItem;

        /// <summary>
        /// Holds the worker thread started in the constructor. Nothing in this class stops or joins
        /// it.
        /// </summary>
        protected Thread UpdateThread;

        /// <summary>
        /// Created once per instance by the factory in the constructor. It cannot be replaced
        /// afterwards, because the property has only a getter.
        /// </summary>
        public IAudioHelper AudioHelper { get; }

        /// <summary>
        /// Starts visible, matching the empty-list branch of
        /// AudioProcessTaskCollectionCollectionChanged, which then keeps it opposite to
        /// AudioListBoxVisibility.
        /// </summary>
        private Visibility _addFileBtnVisibility = Visibility.Visible;

        /// <summary>
        /// Starts collapsed, the other half of that pair.
        /// </summary>
        private Visibility _audioListBoxVisibility = Visibility.Collapsed;

        //最大并发处理任务数
        protected int MaxConcurrentTaskCount = 3;

        //排队队列
        protected LinkedQueue<AudioProcessTaskModel> TaskQueue = new LinkedQueue<AudioProcessTaskModel>();

        //已完成任务队列
        protected List<AudioProcessTaskModel> CompletedTasks = new List<AudioProcessTaskModel>();

        //正在处理的队列
        protected List<AudioProcessTaskModel> ConvertingQueue = new List<AudioProcessTaskModel>();

        /// <summary>
        /// One shared auto-reset signal. Each Set releases a single WaitOne in the worker and then
        /// resets, so several Sets made while the worker is busy count as one. That is enough,
        /// because the worker keeps dequeuing without waiting while tasks remain and slots are
        /// free.
        /// </summary>
        protected EventWaitHandle WaitHandle = new AutoResetEvent(false);

        /// <summary>
        /// Guards the dequeue from TaskQueue and every add to or remove from ConvertingQueue in
        /// this class. The worker thread and the code finishing Execute therefore do not change
        /// those lists at the same moment.
        /// </summary>
        protected object LockObj = new object();
        /// <summary>
        /// 构造
        /// </summary>
        public AudioBatchProcesslViewModel()
            : base()
        {
            // The helper comes from the shared factory, one per view model.
            AudioHelper = Factory.Instance.CreateAudioHelper();

            // Fills ExportTypeItemCollection and selects MP3 before the worker exists, so
            // GetSettings has a format and three selections from the start.
            SetExportFormat();

            // Runs last. It calls the abstract KeepAliveThreadName while still inside the base
            // constructor, before any subclass constructor body runs. An override therefore must
            // not depend on fields that the subclass constructor body assigns.
            StartUpdateThread();
        }

        /// <summary>
        /// 启动线程来处理 
        /// </summary>
        private void StartUpdateThread()
        {
            // The loop blocks while ConvertingQueue already holds MaxConcurrentTaskCount tasks or
            // while TaskQueue is empty; otherwise it moves the next task into ConvertingQueue and
            // calls Execute. Execute is async void, so the call returns to the loop once it awaits
            // an unfinished StartProcess task. That is how several conversions overlap while one
            // thread feeds them.
            UpdateThread = new Thread(() =>
            {
                // There is no exit condition or cancellation; the loop runs for the life of the
                // process.
                while (true)
                {
                    //判断处理队列中的任务个数是否达到最大队列数  
                    var convertingCount = ConvertingQueue.Count;
                    //当正在处理的任务个数达到MaxConcurrentTaskCount 进入WaitHandle.WaitOne阻塞
                    while (convertingCount >= MaxConcurrentTaskCount)
                    {
                        // Example: with three tasks converting and a fourth queued, the loop parks
                        // here. When one finishes, Execute removes it from ConvertingQueue and
                        // calls Set. The loop wakes with two converting and goes on to dequeue the
                        // fourth; a Set from starting or deleting a task finds three still
                        // converting and waits again.
                        WaitHandle.WaitOne();
                        convertingCount = ConvertingQueue.Count;
                    }

                    // Declared outside the lock so the outcome of the check is still usable after
                    // the lock is released.
                    var hasTask = false;
                    AudioProcessTaskModel model = null;
                    //双重验证 避免并未存在Task时 此处依然仍有模型
                    lock (LockObj)
                    {
                        // The count check and the Dequeue share one lock, so the model taken is
                        // from the same queue state the check saw.
                        hasTask = TaskQueue.Count > 0;
                        if (hasTask)
                        {
                            model = TaskQueue.Dequeue(); //取得任务
                        }
                    }

                    // The lock is released between the dequeue and this add. For that short moment
                    // the task is in neither list.
                    if (hasTask)
                    {
                        lock (LockObj)
                        {
                            // Added before Execute runs, so the count read at the top of the next
                            // pass already includes it. Execute removes it again when the
                            // conversion ends.
                            ConvertingQueue.Add(model); //添加到处理队列
                        }
                        // A task's status changes to Executing only when it leaves the queue.
                        // Until then it keeps Loaded, the status StartAllTasks looks for.
                        model.DisplayStatus = TaskState.Executing; //改变任务显示状态
                        // Runs on this worker thread up to its first pending await, including the
                        // Dispatcher.Invoke that starts the task's progress on the UI thread.
                        Execute(model); //启动任务  处理文件
                    }
                    else
                    {
                        // Queue empty: sleep until StartTask, StartAllTasks, DeleteTask or a
                        // finishing Execute calls Set.
                        WaitHandle.WaitOne(); //否转到线程阻塞
                    }
                }

            })
            {
                // A background thread does not keep the application alive after its foreground
                // threads end.
                IsBackground = true,
                Name = KeepAliveThreadName(),
            };

            // The queues are empty at this point, so the first pass goes straight to the WaitOne
            // in the else branch.
            UpdateThread.Start();
        }

        /// <summary>
        /// 获取线程名称
        /// </summary>
        /// <returns></returns>
        protected abstract string KeepAliveThreadName();

        #region 命令绑定


        /// <summary>
        /// Starts a single task, passed in as the command parameter, through StartTask with its
        /// trial and membership checks.
        /// </summary>
        public ICommand StartTaskCommand => EnsureCommand<AudioProcessTaskModel>(StartTask);
        /// <summary>
        /// 开始处理全部任务
        /// </summary>
        public ICommand StartAllTasksCommand => EnsureCommand(StartAllTasks);

        /// <summary>
        /// 修改封面
        /// </summary>
        public ICommand UpdataCoverCommand => EnsureCommand<AudioProcessTaskModel>(UpdataCover);

        /// <summary>
        /// 导出格式
        /// </summary>
        public ObservableCollection<ExportTypeItem> ExportTypeItemCollection { get; } = new ObservableCollection<ExportTypeItem>();

        /// <summary>
        /// GetSettings reads this format's selected quality, channel and sample-rate items.
        /// SetExportFormat sets it to MP3 at construction.
        /// </summary>
        public ExportTypeItem SelectedExportTypeItem
        {
            get => _selectedExportTypeItem;
            set => SetValue(ref _selectedExportTypeItem, value);
        }

        //选择文件按钮可视性
        public Visibility AddFileBtnVisibility
        {
            get => _addFileBtnVisibility;
            set => SetValue(ref _addFileBtnVisibility, value);
        }

        public Visibility AudioListBoxVisibility
        {
            get => _audioListBoxVisibility;
            set => SetValue(ref _audioListBoxVisibility, value);
        }
        #endregion

        #region 命令执行

        /// <summary>
        /// Opens the cover dialog modally over the main window, with a fresh SettingCoverViewModel
        /// seeded from the task's current cover. The task's cover is replaced only when the dialog
        /// returns true, so cancelling or closing leaves it unchanged.
        /// </summary>
        private void UpdataCover(AudioProcessTaskModel audioProcessTaskModel)
        {
            var settingCoverWindow = new SettingCoverWindow
            {
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current.MainWindow,
            };
            var settingCoverViewModel = new SettingCoverViewModel()
            {
                CurrentAudioCover = audioProcessTaskModel.AudioCover,
            };
            settingCoverWindow.DataContext = settingCoverViewModel;
            // ShowDialog blocks until the window closes, so DialogResult is final when it is read
            // below.
            settingCoverWindow.ShowDialog();
            if (settingCoverWindow.DialogResult == true)
            {
                // The edited cover is copied back from the dialog's view model, not from the
                // window.
                audioProcessTaskModel.AudioCover = settingCoverViewModel.CurrentAudioCover;
                OnPropertiesChanged(nameof(audioProcessTaskModel));
            }

        }

        /// <summary>
        /// 开始处理
        /// </summary>
        /// <param name="audioProcessTaskModel"></param>
        public virtual void StartTask(AudioProcessTaskModel audioProcessTaskModel)
        {
            if (!VerifyLegalityDateTime())
            {
                return;
            }
            // Reporting happens after the date check, so a rejected start is never reported.
            AppReport.Report(CurrentAudioToolModel.ToolName, "开启任务", "");
            // This one-time trial flag lives in the local store. When the key is missing it is
            // written as true, but this call still uses the isTry value TryGet gave back. Provided
            // a miss leaves isTry false, a non-member's first start goes through and every later
            // start reads true and is blocked. Example: a new non-member's first call queues the
            // task; the second opens the goods window. Nothing in this class sets the flag back to
            // false.
            if (!AppManager.Current.DataManager.LocalStore.TryGet<bool>("OtherFunctionTrial", out var isTry))
            {
                //默认为首次打开软件
                AppManager.Current.DataManager.LocalStore.Set("OtherFunctionTrial", true);
            }
            //限制非会员使用时转换
            if (!AppManager.Current.Account.User.IsVip && isTry)
            {
                AppReport.Report(CurrentAudioToolModel.ToolName, "弹出VIP", "");
                AppManager.Current.Payment.OpenGoodsWindow(Application.Current.MainWindow);
                return;
            }
            // Enqueue comes before Set, so the signal wakes the worker with the task already
            // waiting. The task keeps its current status until the worker dequeues it.
            TaskQueue.Enqueue(audioProcessTaskModel);
            WaitHandle.Set();
        }

        /// <summary>
        /// 删除任务
        /// </summary>
        /// <param name="audioProcessTaskModel"></param>
        public virtual void DeleteTask(AudioProcessTaskModel audioProcessTaskModel)
        {
            AppReport.Report(CurrentAudioToolModel.ToolName, "删除任务", "");

            // Only the waiting queue is touched. A task the worker already moved into
            // ConvertingQueue keeps converting.
            TaskQueue.Remove(audioProcessTaskModel);
            // Wakes the worker so it reads the queue again; if the queue is now empty, it simply
            // waits again.
            WaitHandle.Set();
        }

        /// <summary>
        /// 开始处理全部任务
        /// </summary>
        private void StartAllTasks()
        {
            if (!VerifyLegalityDateTime())
            {
                return;
            }
            AppReport.Report(CurrentAudioToolModel.ToolName, "开启所有任务", "");
            // Uses the same store key as StartTask. Whichever of the two runs first for a
            // non-member, under the same TryGet condition, is the only one that gets past the
            // gate.
            if (!AppManager.Current.DataManager.LocalStore.TryGet<bool>("OtherFunctionTrial", out var isTry))
            {
                //默认为首次打开软件
                AppManager.Current.DataManager.LocalStore.Set("OtherFunctionTrial", true);
            }
            //限制非会员使用时转换
            if (!AppManager.Current.Account.User.IsVip && isTry)
            {
                AppReport.Report(CurrentAudioToolModel.ToolName, "弹出VIP", "");
                AppManager.Current.Payment.OpenGoodsWindow(Application.Current.MainWindow);
                return;
            }

            //遍历列表将未处理的项目加入排队队列
            if (CurrentAudioToolModel.TooType == AudioToolType.AudioMerge)
            {
                // Passes every item in the collection, whatever its status.
                Execute(AudioProcessTaskCollection);
            }
            else
            {
                foreach (var model in AudioProcessTaskCollection)
                {
                    // Only Loaded items are queued; items in any other state, such as Executing,
                    // ExecuteSucceed or ExecuteFailed, are skipped. Example: with five items of
                    // which two already succeeded, three are queued, and at most
                    // MaxConcurrentTaskCount of them convert at once.
                    if (model.DisplayStatus == TaskState.Loaded)
                    {
                        TaskQueue.Enqueue(model);
                    }
                }
                // A single signal after the loop starts the whole batch. The worker keeps taking
                // tasks until the queue is empty or the slots are full.
                WaitHandle.Set();
            }
        }
        #endregion

        #region 重写父类方法  处理转换类型的方法  进行音频处理
        /// <summary>
        /// 音频文件处理前合法性校验  各属性参数处理
        /// 处理前进行判断  判断音频文件是否能够被转换（FFMPEG无法转换，能否读取的文件）
        /// </summary>
        public virtual bool VerifyLegality(AudioProcessTaskModel model = null)
        {
            // The default accepts every model. The single-task Execute marks a model this rejects
            // as failed without converting it, and the merge Execute calls it with a null model
            // and stops if it is rejected.
            return true;
        }
        /// <summary>
        /// 执行转换前进行校验是否过期等  子类重写此方法
        /// </summary>
        /// <returns></returns>
        public virtual bool VerifyLegalityDateTime()
        {
            // The default always allows. StartTask and StartAllTasks return before reporting,
            // checking the trial or queuing anything when an override returns false.
            return true;
        }
        /// <summary>
        /// 处理任务集合变化事件
        /// </summary>
        protected override void AudioProcessTaskCollectionCollectionChanged()
        {
            // Base handling runs first, then the two visibilities are set as a pair, so exactly
            // one of the button and the list is visible.
            base.AudioProcessTaskCollectionCollectionChanged();
            //控制集合可视性
            if (AudioProcessTaskCollection?.Count > 0)
            {
                AddFileBtnVisibility = Visibility.Collapsed;
                AudioListBoxVisibility = Visibility.Visible;
            }
            else
            {
                AddFileBtnVisibility = Visibility.Visible;
                AudioListBoxVisibility = Visibility.Collapsed;
            }
        }
        #endregion


        #region 设置支持音频格式 无格式控制
        /// <summary>
        /// 设置支持的导出格式
        /// </summary>

        private void SetExportFormat()
        {
            // Every format follows one pattern. Its sample-rate and channel lists both start with
            // a value-0 entry, and its quality list holds bit rates in bits per second (128kbps is
            // 128000). The value-0 entries and the last quality entry are selected by default. The
            // order of the Add calls is the display order, and it decides what FirstOrDefault and
            // LastOrDefault pick.
            var vmMp3 = new ExportTypeItem("MP3", ".mp3");
            vmMp3.SampleRateItemCollection.Add(
                new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmMp3.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
            vmMp3.SampleRateItemCollection.Add(new SampleRateItem("11025HZ", 11025));
            vmMp3.SampleRateItemCollection.Add(new SampleRateItem("12000HZ", 12000));
            vmMp3.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
            vmMp3.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
            vmMp3.SampleRateItemCollection.Add(new SampleRateItem("24000HZ", 24000));
            vmMp3.SampleRateItemCollection.Add(new SampleRateItem("32000HZ", 32000));
            vmMp3.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
            vmMp3.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
            // FirstOrDefault picks the value-0 entry added first, which GetSettings turns into a
            // null sample rate.
            vmMp3.SelectedSampleRateItem = vmMp3.SampleRateItemCollection.FirstOrDefault();

            // Channel values are plain counts; 0 is the first entry and the default selection.
            vmMp3.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmMp3.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
            vmMp3.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
            vmMp3.SelectedChannelItem = vmMp3.ChannelItemCollection.FirstOrDefault();

            vmMp3.QualityItemCollection.Add(new QualityItem("8kbps", 8000));
            vmMp3.QualityItemCollection.Add(new QualityItem("16kbps", 16000));
            vmMp3.QualityItemCollection.Add(new QualityItem("24kbps", 24000));
            vmMp3.QualityItemCollection.Add(new QualityItem("32kbps", 32000));
            vmMp3.QualityItemCollection.Add(new QualityItem("40kbps", 40000));
            vmMp3.QualityItemCollection.Add(new QualityItem("48kbps", 48000));
            vmMp3.QualityItemCollection.Add(new QualityItem("56kbps", 56000));
            vmMp3.QualityItemCollection.Add(new QualityItem("64kbps", 64000));
            vmMp3.QualityItemCollection.Add(new QualityItem("80kbps", 80000));
            vmMp3.QualityItemCollection.Add(new QualityItem("96kbps", 96000));
            vmMp3.QualityItemCollection.Add(new QualityItem("112kbps", 112000));
            vmMp3.QualityItemCollection.Add(new QualityItem("128kbps", 128000));
            vmMp3.QualityItemCollection.Add(new QualityItem("144kbps", 144000));
            vmMp3.QualityItemCollection.Add(new QualityItem("160kbps", 160000));
            vmMp3.QualityItemCollection.Add(new QualityItem("192kbps", 192000));
            vmMp3.QualityItemCollection.Add(new QualityItem("224kbps", 224000));
            vmMp3.QualityItemCollection.Add(new QualityItem("256kbps", 256000));
            vmMp3.QualityItemCollection.Add(new QualityItem("320kbps", 320000));
            // LastOrDefault picks 320000, the last and highest entry. Adding an entry after it
            // would change the default quality.
            vmMp3.SelectedQualityItem = vmMp3.QualityItemCollection.LastOrDefault();

            ExportTypeItemCollection.Add(vmMp3);

            // WAV lists sample rates up to 384000 and channel values 0 to 8. Its only quality
            // entry carries -1, which GetSettings passes on unchanged as the bit rate.
            var vmWav = new ExportTypeItem("WAV", ".wav");

            vmWav.SampleRateItemCollection.Add(
                new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmWav.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
            vmWav.SampleRateItemCollection.Add(new SampleRateItem("11025HZ", 11025));
            vmWav.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
            vmWav.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
            vmWav.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
            vmWav.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
            vmWav.SampleRateItemCollection.Add(new SampleRateItem("88200HZ", 88200));
            vmWav.SampleRateItemCollection.Add(new SampleRateItem("96000HZ", 96000));
            vmWav.SampleRateItemCollection.Add(new SampleRateItem("176400HZ", 176400));
            vmWav.SampleRateItemCollection.Add(new SampleRateItem("192000HZ", 192000));
            vmWav.SampleRateItemCollection.Add(new SampleRateItem("352800HZ", 352800));
            vmWav.SampleRateItemCollection.Add(new SampleRateItem("384000HZ", 384000));
            vmWav.SelectedSampleRateItem = vmWav.SampleRateItemCollection.FirstOrDefault();
            vmWav.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmWav.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
            vmWav.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
            vmWav.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key172"), 3));
            vmWav.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key173"), 4));
            vmWav.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key174"), 5));
            vmWav.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key175"), 6));
            vmWav.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key176"), 7));
            vmWav.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key177"), 8));
            vmWav.SelectedChannelItem = vmWav.ChannelItemCollection.FirstOrDefault();
            vmWav.QualityItemCollection.Add(new QualityItem(GetXamlResources.GetXamlString("Key178"), -1));
            vmWav.SelectedQualityItem = vmWav.QualityItemCollection.LastOrDefault();
            ExportTypeItemCollection.Add(vmWav);

            // WMA keeps the common pattern, with rates up to 48000 and a default quality of
            // 320000.
            var vmWma = new ExportTypeItem("WMA", ".wma");
            vmWma.SampleRateItemCollection.Add(
                new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmWma.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
            vmWma.SampleRateItemCollection.Add(new SampleRateItem("11025HZ", 11025));
            vmWma.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
            vmWma.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
            vmWma.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
            vmWma.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
            vmWma.SelectedSampleRateItem = vmWma.SampleRateItemCollection.FirstOrDefault();
            vmWma.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmWma.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
            vmWma.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
            vmWma.SelectedChannelItem = vmWma.ChannelItemCollection.FirstOrDefault();

            vmWma.QualityItemCollection.Add(new QualityItem("24kbps", 24000));
            vmWma.QualityItemCollection.Add(new QualityItem("32kbps", 32000));
            vmWma.QualityItemCollection.Add(new QualityItem("40kbps", 40000));
            vmWma.QualityItemCollection.Add(new QualityItem("48kbps", 48000));
            vmWma.QualityItemCollection.Add(new QualityItem("64kbps", 64000));
            vmWma.QualityItemCollection.Add(new QualityItem("80kbps", 80000));
            vmWma.QualityItemCollection.Add(new QualityItem("96kbps", 96000));
            vmWma.QualityItemCollection.Add(new QualityItem("128kbps", 128000));
            vmWma.QualityItemCollection.Add(new QualityItem("160kbps", 160000));
            vmWma.QualityItemCollection.Add(new QualityItem("192kbps", 192000));
            vmWma.QualityItemCollection.Add(new QualityItem("256kbps", 256000));
            vmWma.QualityItemCollection.Add(new QualityItem("320kbps", 320000));
            vmWma.SelectedQualityItem = vmWma.QualityItemCollection.LastOrDefault();
            ExportTypeItemCollection.Add(vmWma);

            // OGG's quality labels 1 to 5 are bare numbers, but the entries hold bit rates from
            // 120000 to 500000. Those values, not the labels, reach GetSettings.
            var vmOgg = new ExportTypeItem("OGG", ".ogg");
            vmOgg.SampleRateItemCollection.Add(
                new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmOgg.SampleRateItemCollection.Add(new SampleRateItem("24000HZ", 24000));
            vmOgg.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
            vmOgg.SelectedSampleRateItem = vmOgg.SampleRateItemCollection.FirstOrDefault();
            vmOgg.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmOgg.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
            vmOgg.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
            vmOgg.SelectedChannelItem = vmOgg.ChannelItemCollection.FirstOrDefault();
            vmOgg.QualityItemCollection.Add(new QualityItem("1", 120000));
            vmOgg.QualityItemCollection.Add(new QualityItem("2", 160000));
            vmOgg.QualityItemCollection.Add(new QualityItem("3", 240000));
            vmOgg.QualityItemCollection.Add(new QualityItem("4", 320000));
            vmOgg.QualityItemCollection.Add(new QualityItem("5", 500000));
            vmOgg.SelectedQualityItem = vmOgg.QualityItemCollection.LastOrDefault();
            ExportTypeItemCollection.Add(vmOgg);

            // FLAC shares WAV's sample-rate and channel lists.
            var vmFlac = new ExportTypeItem("FLAC", ".flac");
            vmFlac.SampleRateItemCollection.Add(
                new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmFlac.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
            vmFlac.SampleRateItemCollection.Add(new SampleRateItem("11025HZ", 11025));
            vmFlac.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
            vmFlac.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
            vmFlac.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
            vmFlac.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
            vmFlac.SampleRateItemCollection.Add(new SampleRateItem("88200HZ", 88200));
            vmFlac.SampleRateItemCollection.Add(new SampleRateItem("96000HZ", 96000));
            vmFlac.SampleRateItemCollection.Add(new SampleRateItem("176400HZ", 176400));
            vmFlac.SampleRateItemCollection.Add(new SampleRateItem("192000HZ", 192000));
            vmFlac.SampleRateItemCollection.Add(new SampleRateItem("352800HZ", 352800));
            vmFlac.SampleRateItemCollection.Add(new SampleRateItem("384000HZ", 384000));
            vmFlac.SelectedSampleRateItem = vmFlac.SampleRateItemCollection.FirstOrDefault();
            vmFlac.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmFlac.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
            vmFlac.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
            vmFlac.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key172"), 3));
            vmFlac.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key173"), 4));
            vmFlac.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key174"), 5));
            vmFlac.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key175"), 6));
            vmFlac.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key176"), 7));
            vmFlac.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key177"), 8));
            vmFlac.SelectedChannelItem = vmFlac.ChannelItemCollection.FirstOrDefault();
            // Quality 5 (320000) is the default.
            vmFlac.QualityItemCollection.Add(new QualityItem("1", 8000));
            vmFlac.QualityItemCollection.Add(new QualityItem("2", 120000));
            vmFlac.QualityItemCollection.Add(new QualityItem("3", 160000));
            vmFlac.QualityItemCollection.Add(new QualityItem("4", 240000));
            vmFlac.QualityItemCollection.Add(new QualityItem("5", 320000));
            vmFlac.SelectedQualityItem = vmFlac.QualityItemCollection.LastOrDefault();
            ExportTypeItemCollection.Add(vmFlac);

            // MP2 starts its rates at 16000 and its qualities at 48000.
            var vmMp2 = new ExportTypeItem("MP2", ".mp2");
            vmMp2.SampleRateItemCollection.Add(
                new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmMp2.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
            vmMp2.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
            vmMp2.SampleRateItemCollection.Add(new SampleRateItem("24000HZ", 24000));
            vmMp2.SampleRateItemCollection.Add(new SampleRateItem("32000HZ", 32000));
            vmMp2.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
            vmMp2.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
            vmMp2.SelectedSampleRateItem = vmMp2.SampleRateItemCollection.FirstOrDefault();
            vmMp2.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmMp2.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
            vmMp2.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
            vmMp2.SelectedChannelItem = vmMp2.ChannelItemCollection.FirstOrDefault();
            vmMp2.QualityItemCollection.Add(new QualityItem("48kbps", 48000));
            vmMp2.QualityItemCollection.Add(new QualityItem("56kbps", 56000));
            vmMp2.QualityItemCollection.Add(new QualityItem("64kbps", 64000));
            vmMp2.QualityItemCollection.Add(new QualityItem("80kbps", 80000));
            vmMp2.QualityItemCollection.Add(new QualityItem("96kbps", 96000));
            vmMp2.QualityItemCollection.Add(new QualityItem("112kbps", 112000));
            vmMp2.QualityItemCollection.Add(new QualityItem("128kbps", 128000));
            vmMp2.QualityItemCollection.Add(new QualityItem("144kbps", 144000));
            vmMp2.QualityItemCollection.Add(new QualityItem("160kbps", 160000));
            vmMp2.QualityItemCollection.Add(new QualityItem("192kbps", 192000));
            vmMp2.QualityItemCollection.Add(new QualityItem("224kbps", 224000));
            vmMp2.QualityItemCollection.Add(new QualityItem("256kbps", 256000));
            vmMp2.QualityItemCollection.Add(new QualityItem("320kbps", 320000));
            vmMp2.SelectedQualityItem = vmMp2.QualityItemCollection.LastOrDefault();
            ExportTypeItemCollection.Add(vmMp2);

            var vmM4 = new ExportTypeItem("M4A", ".m4a");
            vmM4.SampleRateItemCollection.Add(
                new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
            // M4A is the only format here that offers 7350.
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("7350HZ", 7350));
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("11025HZ", 11025));
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("12000HZ", 12000));
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("24000HZ", 24000));
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("32000HZ", 32000));
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("64000HZ", 64000));
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("88200HZ", 88200));
            vmM4.SampleRateItemCollection.Add(new SampleRateItem("96000HZ", 96000));
            vmM4.SelectedSampleRateItem = vmM4.SampleRateItemCollection.FirstOrDefault();
            vmM4.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmM4.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
            vmM4.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
            vmM4.SelectedChannelItem = vmM4.ChannelItemCollection.FirstOrDefault();
            vmM4.QualityItemCollection.Add(new QualityItem("8kbps", 8000));
            vmM4.QualityItemCollection.Add(new QualityItem("16kbps", 16000));
            vmM4.QualityItemCollection.Add(new QualityItem("24kbps", 24000));
            vmM4.QualityItemCollection.Add(new QualityItem("32kbps", 32000));
            vmM4.QualityItemCollection.Add(new QualityItem("40kbps", 40000));
            vmM4.QualityItemCollection.Add(new QualityItem("48kbps", 48000));
            vmM4.QualityItemCollection.Add(new QualityItem("56kbps", 56000));
            vmM4.QualityItemCollection.Add(new QualityItem("64kbps", 64000));
            vmM4.QualityItemCollection.Add(new QualityItem("128kbps", 128000));
            vmM4.QualityItemCollection.Add(new QualityItem("192kbps", 192000));
            vmM4.QualityItemCollection.Add(new QualityItem("256kbps", 256000));
            vmM4.QualityItemCollection.Add(new QualityItem("320kbps", 320000));
            vmM4.SelectedQualityItem = vmM4.QualityItemCollection.LastOrDefault();
            ExportTypeItemCollection.Add(vmM4);

            // AC3 offers channel values up to 6 and bit rates up to 512000, the highest default
            // quality of any format here.
            var vmAc3 = new ExportTypeItem("AC3", ".ac3");
            vmAc3.SampleRateItemCollection.Add(
                new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmAc3.SampleRateItemCollection.Add(new SampleRateItem("32000HZ", 32000));
            vmAc3.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
            vmAc3.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
            vmAc3.SelectedSampleRateItem = vmAc3.SampleRateItemCollection.FirstOrDefault();
            vmAc3.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmAc3.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
            vmAc3.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
            vmAc3.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key172"), 3));
            vmAc3.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key173"), 4));
            vmAc3.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key174"), 5));
            vmAc3.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key175"), 6));
            vmAc3.SelectedChannelItem = vmAc3.ChannelItemCollection.FirstOrDefault();
            vmAc3.QualityItemCollection.Add(new QualityItem("32kbps", 32000));
            vmAc3.QualityItemCollection.Add(new QualityItem("40kbps", 40000));
            vmAc3.QualityItemCollection.Add(new QualityItem("48kbps", 48000));
            vmAc3.QualityItemCollection.Add(new QualityItem("56kbps", 56000));
            vmAc3.QualityItemCollection.Add(new QualityItem("64kbps", 64000));
            vmAc3.QualityItemCollection.Add(new QualityItem("80kbps", 80000));
            vmAc3.QualityItemCollection.Add(new QualityItem("96kbps", 96000));
            vmAc3.QualityItemCollection.Add(new QualityItem("112kbps", 112000));
            vmAc3.QualityItemCollection.Add(new QualityItem("128kbps", 128000));
            vmAc3.QualityItemCollection.Add(new QualityItem("160kbps", 160000));
            vmAc3.QualityItemCollection.Add(new QualityItem("192kbps", 192000));
            vmAc3.QualityItemCollection.Add(new QualityItem("224kbps", 224000));
            vmAc3.QualityItemCollection.Add(new QualityItem("256kbps", 256000));
            vmAc3.QualityItemCollection.Add(new QualityItem("320kbps", 320000));
            vmAc3.QualityItemCollection.Add(new QualityItem("384kbps", 384000));
            vmAc3.QualityItemCollection.Add(new QualityItem("448kbps", 448000));
            vmAc3.QualityItemCollection.Add(new QualityItem("512kbps", 512000));
            vmAc3.SelectedQualityItem = vmAc3.QualityItemCollection.LastOrDefault();

            ExportTypeItemCollection.Add(vmAc3);

            // AMR picks its defaults by value rather than by position, giving sample rate 8000 and
            // channel 1 instead of the 0 entries. Its quality list tops out at 12200.
            var vmAmr = new ExportTypeItem("AMR", ".amr");
            vmAmr.SampleRateItemCollection.Add(
                new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmAmr.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", AmrDefaultSampleRate));
            // If the 8000 entry were missing, FirstOrDefault would return null, and GetSettings
            // would throw when AMR is the selected format.
            vmAmr.SelectedSampleRateItem = vmAmr.SampleRateItemCollection.FirstOrDefault(item => item.Value == AmrDefaultSampleRate);
            vmAmr.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"),0));
            vmAmr.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"),1));
            vmAmr.SelectedChannelItem = vmAmr.ChannelItemCollection.FirstOrDefault(item => item.Value == AmrDefaultChannelCount);
            vmAmr.QualityItemCollection.Add(new QualityItem("4.75kbps", 4750));
            vmAmr.QualityItemCollection.Add(new QualityItem("5.15kbps", 5150));
            vmAmr.QualityItemCollection.Add(new QualityItem("5.90kbps", 5900));
            vmAmr.QualityItemCollection.Add(new QualityItem("6.70kbps", 6700));
            vmAmr.QualityItemCollection.Add(new QualityItem("7.40kbps", 7400));
            vmAmr.QualityItemCollection.Add(new QualityItem("7.95kbps", 7950));
            vmAmr.QualityItemCollection.Add(new QualityItem("10.20kbps", 10200));
            vmAmr.QualityItemCollection.Add(new QualityItem("12.20kbps", 12200));
            vmAmr.SelectedQualityItem = vmAmr.QualityItemCollection.LastOrDefault();
            ExportTypeItemCollection.Add(vmAmr);

            // AAC offers six qualities from 32000 to 320000, and the last is the default.
            var vmAac = new ExportTypeItem("AAC", ".aac");
            vmAac.SampleRateItemCollection.Add(
                new SampleRateItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmAac.SampleRateItemCollection.Add(new SampleRateItem("8000HZ", 8000));
            vmAac.SampleRateItemCollection.Add(new SampleRateItem("11025HZ", 11025));
            vmAac.SampleRateItemCollection.Add(new SampleRateItem("12000HZ", 12000));
            vmAac.SampleRateItemCollection.Add(new SampleRateItem("16000HZ", 16000));
            vmAac.SampleRateItemCollection.Add(new SampleRateItem("22050HZ", 22050));
            vmAac.SampleRateItemCollection.Add(new SampleRateItem("24000HZ", 24000));
            vmAac.SampleRateItemCollection.Add(new SampleRateItem("32000HZ", 32000));
            vmAac.SampleRateItemCollection.Add(new SampleRateItem("44100HZ", 44100));
            vmAac.SampleRateItemCollection.Add(new SampleRateItem("48000HZ", 48000));
            vmAac.SelectedSampleRateItem = vmAac.SampleRateItemCollection.FirstOrDefault();

            vmAac.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key169"), 0));
            vmAac.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key170"), 1));
            vmAac.ChannelItemCollection.Add(new ChannelItem(GetXamlResources.GetXamlString("Key171"), 2));
            vmAac.SelectedChannelItem = vmAac.ChannelItemCollection.FirstOrDefault();

            vmAac.QualityItemCollection.Add(new QualityItem("32kbps", 32000));
            vmAac.QualityItemCollection.Add(new QualityItem("64kbps", 64000));
            vmAac.QualityItemCollection.Add(new QualityItem("128kbps", 128000));
            vmAac.QualityItemCollection.Add(new QualityItem("192kbps", 192000));
            vmAac.QualityItemCollection.Add(new QualityItem("256kbps", 256000));
            vmAac.QualityItemCollection.Add(new QualityItem("320kbps", 320000));
            vmAac.SelectedQualityItem = vmAac.QualityItemCollection.LastOrDefault();

            ExportTypeItemCollection.Add(vmAac);

            // MP3, the first format added, is the initial selection.
            SelectedExportTypeItem = ExportTypeItemCollection.FirstOrDefault();
        }

        #endregion

        #region 设置标签
        /// <summary>
        /// 获取设置
        /// </summary>
        /// <returns></returns>
        public SaveSettings GetSettings()
        {
            // Reads the selected format's three selections directly, so none may be null.
            // SetExportFormat gives every format a selection in all three lists, and the quality
            // value is copied as it is, including -1 for WAV.
            var settings = new SaveSettings
            {
                BitRate = SelectedExportTypeItem.SelectedQualityItem.Value,
            };

            //通道
            if (SelectedExportTypeItem.SelectedChannelItem.Value == 0)
            {
                // A channel value of 0 becomes null; any other value is passed on as it is.
                settings.Channels = null;
            }
            else
            {
                settings.Channels = SelectedExportTypeItem.SelectedChannelItem.Value;
            }

            //采样率
            if (SelectedExportTypeItem.SelectedSampleRateItem.Value == 0)
            {
                // The same rule applies to the sample rate: 0 becomes null, and any other value is
                // kept.
                settings.SampleRate = null;
            }
            else
            {
                settings.SampleRate = SelectedExportTypeItem.SelectedSampleRateItem.Value;
            }

            // Example: the MP3 defaults give BitRate 320000, Channels null and SampleRate null.
            // The AMR defaults give 12200, 1 and 8000.
            return settings;
        }

        #endregion
        /// <summary>
        /// 处理转换
        /// </summary>
        /// <param name="model"></param>
        internal async void Execute(AudioProcessTaskModel model)
        {
            // The conversion runs only for a model that VerifyLegality accepts.
            if (VerifyLegality(model))
            {
                AppReport.Report(CurrentAudioToolModel.ToolName, "开始转换", "");
                //设置步进值      使用时间估算进度条
                model._pvc.SetStepValue(99, 2000);
                // Invoke blocks the calling worker thread until the UI thread has started the
                // progress.
                Application.Current.Dispatcher.Invoke(() => { model._pvc.Start(); });

                // Execute returns to its caller here if StartProcess is still running; the rest
                // runs when that task completes.
                var result = await StartProcess(model);

                // The final status depends only on the returned bool.
                if (result)
                {
                    AppReport.Report(CurrentAudioToolModel.ToolName, "转换成功", "");
                    model.DisplayStatus = TaskState.ExecuteSucceed;
                }
                else
                {
                    AppReport.Report(CurrentAudioToolModel.ToolName, "转换失败", "");
                    model.DisplayStatus = TaskState.ExecuteFailed;
                }

                lock (LockObj)
                {
                    // Removing the task under LockObj frees its slot for the worker's capacity
                    // check.
                    ConvertingQueue.Remove(model);
                }
                // Wakes the worker if it is waiting at capacity or on an empty queue.
                WaitHandle.Set();
                // Done is called directly, not through the dispatcher that was used for Start.
                model._pvc.Done();
            }
            else
            {
                // A rejected task ends as failed and frees its slot, as a finished one does.
                model.DisplayStatus = TaskState.ExecuteFailed;
                lock (LockObj)
                {
                    ConvertingQueue.Remove(model);
                }
                WaitHandle.Set();
            }
        }

        /// <summary>
        /// 使用集合进行处理       音频合并使用
        /// </summary>
        /// <param name="models"></param>
        internal async void Execute(ObservableCollection<AudioProcessTaskModel> models)
        {
            // This overload never touches TaskQueue, ConvertingQueue or WaitHandle. It gets no
            // model, so a VerifyLegality override must accept null here.
            if (!VerifyLegality())
            {
                return;
            }
            // Every item's progress is started before the single combined StartProcess call.
            foreach (var item in models)
            {
                //设置步进值      使用时间估算进度条
                item._pvc.SetStepValue(99, 2000);
                Application.Current.Dispatcher.Invoke(() => { item._pvc.Start(); });
            }

            // 处理集合
            var result = await StartProcess(models);

            // One result covers the whole collection: all items are marked succeeded, or all
            // failed.
            if (result)
            {
                foreach (var m in models)
                    m.DisplayStatus = TaskState.ExecuteSucceed;
            }
            else
            {
                foreach (var m in models)
                    m.DisplayStatus = TaskState.ExecuteFailed;
            }

            // 统一完成
            await Task.Delay(10000);
            // Done runs only after a ten-second delay following the status change. During that
            // time the items already show their final status.
            foreach (var m in models)
                m._pvc.Done();
        }

        /// <summary>
        /// 清理所有任务 清理排队队列
        /// </summary>
        public override void CleanAllTasks()
        {
            // After the base clearing, TaskQueue is replaced by a new empty queue, so the worker
            // finds nothing to dequeue on its next pass. Tasks already in ConvertingQueue are left
            // to finish.
            base.CleanAllTasks();

            //清空排队队列
            TaskQueue = new LinkedQueue<AudioProcessTaskModel>();
        }

        /// <summary>
        /// 放置在子类中处理  子类中重写 实现各自处理
        /// </summary>
        /// <returns></returns>
        protected abstract Task<bool> StartProcess(AudioProcessTaskModel model);

        /// <summary>
        /// 合并时使用  
        /// </summary>
        /// <returns></returns>
        protected virtual Task<bool> StartProcess(ObservableCollection<AudioProcessTaskModel> models)
        {
            //默认直接完成
            return Task.FromResult(true);
        }

    }
}

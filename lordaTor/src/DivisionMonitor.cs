/*
 * A UserControl that splits its area into a grid of 1 to 16 cells and shows JPEG frames fetched
 * over the network in each cell. Every cell pairs a bordered Panel and PictureBox with a Channel
 * object held in a 1-based ChannelsCollection; SetDivision builds that collection and
 * AdjustDivisionSize moves it on resize. Frames reach the cells in one of two ways. If
 * UseMultiPlay is true, each Channel runs its own VideoThread, and request completions go through
 * ShowImage. Otherwise Channel.Run starts one shared SequencePlayThread, which either polls the
 * running cells in turn or fetches a batch through IDVRImages. Each frame's header is compared
 * with monitor-wide "last state" fields, and a change raises the matching event. Per-cell alarm
 * flags drive a background thread that plays a sound about once a second, and ShowFrame hands each
 * bitmap to the UI thread one at a time.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Threading;
using lordaTor;
 

namespace lordaTor
{
    /// <summary>
    /// DivisionMonitor 的摘要描述。
    /// </summary>
    public class DivisionMonitor : System.Windows.Forms.UserControl
    {
        #region "DivisionMonitor class Data"

        /// <summary>
        /// These codes choose the header parser in GetIJpeg_HeaderInstance and decide which
        /// branches of frame processing run. MCODE_3024 switches alarm flags to all-cell mode and
        /// reads a byte at offset 40. MCODE_3016, MCODE_3009 and MCODE_3004 are the only codes that
        /// raise disk events. GetIDVRImagesInstance returns an object only for MCODE_3014.
        /// </summary>
        private const string MCODE_3016 = "2234";
        private const string MCODE_3009 = "2235";
        private const string MCODE_3004 = "2236";
        private const string MCODE_3024 = "1340";
        private const string MCODE_3014 = "1240";

        #region RestoreData Fields
        /// <summary>
        /// The underlying value of this enum is used as the cell count: GetChannelsCountOfMode
        /// casts it to int, so Division16 yields 16 cells and Division13 yields 13.
        /// </summary>
        private DivisionMode mDivisionMode;
        /// <summary>
        /// The ChannelsBorderWidth setter keeps this between 1 and 10. Each screen is inset by this
        /// many pixels on every side of its border panel, so a 160 px cell with width 1 gets a 158
        /// px screen.
        /// </summary>
        private int miChannelBorderWidth;
        private Color mChannelBorderColor;
        private Color mChannelScreenColor;
        private Color mChannelHoverColor;
        /// <summary>
        /// Shared by every Channel and shown when a cell is idle or stopped. ShowPendingFrame
        /// compares against this reference so that it never disposes the brand image when a new
        /// frame replaces it.
        /// </summary>
        private Image mChannelBrandImage;

        /// <summary>
        /// Gates the alarm sound thread. StartDetectAlarm refuses to start the thread while this is
        /// false, and setting it to false through the property stops a running thread.
        /// </summary>
        private bool mAlarmBuzzerOn;
        private bool mChannelMouseFocus;

        /// <summary>
        /// Selects which text ScreenControl_Paint draws in the lower-left corner: the real channel
        /// number, the title, both, or nothing.
        /// </summary>
        private DisplayChannelMode mDisplayChannelMode;

        private Color mDisplayCHColor;
        private Color mDisplayCHBorderColor;
        private FontFamily mDisplayCHFontFamily;
        /// <summary>
        /// This has no public setter. The DivisionMode setter picks a size per layout and the paint
        /// handler reads the field directly, so the text shrinks as the grid gets denser.
        /// </summary>
        private float mfDisplayCHFontSize;

        private bool mDisplayRecordTime;
        /// <summary>
        /// Zero formats record times month-first. Any other value formats them day-first, either by
        /// the format string or by swapping the first two '/'-separated parts of a time string that
        /// was already formatted.
        /// </summary>
        private short mDisplayRecordData;
        private Color mDisplayRTColor;
        private Color mDisplayRTBorderColor;
        private FontFamily mDisplayRTFontFamily;
        private float mfDisplayRTFontSize;

        /// <summary>
        /// Stored in the control's own enum and turned into a PictureBoxSizeMode by GetRealSizeMode
        /// each time it is applied to a screen.
        /// </summary>
        private ImageSizeMode mChannelsSizeMode;
        #endregion

        /// <summary>
        /// Replaced by a new collection on every SetDivision call. Code that still holds the old
        /// reference keeps the discarded cells. Indexing is 1-based.
        /// </summary>
        private ChannelsCollection mChannels;
        /// <summary>
        /// Written by every DragOver with the Tag of the hovered screen and read by DragDrop. This
        /// is how the drop handler knows which cell to reassign.
        /// </summary>
        private int miDropChannelNo;
        /// <summary>
        /// Frames handed to a screen since the last GetPicCount call. It is changed only under
        /// SyncRoot, because the sequence thread, channel callbacks and the caller of GetPicCount
        /// all touch it.
        /// </summary>
        private volatile int miPicTimerCount;
        private readonly object SyncRoot = new object();

        //for event used
        private ImgWorkStatus mImgWorkState;
        /// <summary>
        /// The work, record, alarm, disk, vloss and play-rate fields hold one monitor-wide "last
        /// reported" value each, not one per cell. Frame processing compares new header values with
        /// them. The On... raisers store the new value only inside their "has subscribers" check,
        /// so with no handler attached the stored value stays as it was and the same difference is
        /// found again on the next frame.
        /// </summary>
        private ImgRecordState mImgRecWorkState;
        private ImgSensorAlarmState mImgSensorAlarmState;
        private ImgMotionAlarmState mImgMotionAlarmState;
        private ImgDiskFullState mImgDiskFullState;
        private ImgDiskErrorState mImgDiskErrorState;
        /// <summary>
        /// Both arrays always hold 16 entries, sized by Division16 whatever the current layout is.
        /// Entry n - 1 is the alarm flag for cell n. They are written by frame processing and by
        /// AllRun, and read and partly cleared by AlarmSoundThreadWorker.
        /// </summary>
        private Boolean[] mImgChannelsSensorAlarmState;
        private Boolean[] mImgChannelsMotionAlarmState;
        /// <summary>
        /// Starts at 0xff, set by the constructor. The first decoded vloss byte that differs from
        /// 0xff therefore raises WorkStateVlossChanged.
        /// </summary>
        private Byte mImgVlossState;
        private short mImgPlayRate;
        /// <summary>
        /// Backs TargetMachineCode. It is compared against the MCODE_ constants on every frame, so
        /// changing it at run time switches parser and branches from the next frame on.
        /// </summary>
        private string strMachineCode;

        #region MultiPlayMode Property

        /// <summary>
        /// SupportMultiPlay and UseMultiPlay are kept consistent by their setters: UseMultiPlay can
        /// be true only while SupportMultiPlay is true, and clearing support also clears use.
        /// </summary>
        private bool mbSupportMultiPlay;
        private bool mbUseMultiPlay;
        #endregion
        #region SequencePlayMode Property

        /// <summary>
        /// Written by Channel.Run in non-multi mode with the Uri of the channel just started. The
        /// batch branch of SequencePlayThread fetches from whatever channel called Run last.
        /// </summary>
        private Uri uriSequencePlayUri;
        /// <summary>
        /// Milliseconds, default 10000. Applied to sequence requests and to IDVRImages.GetImages.
        /// The per-channel threads use Channel.TimeOut instead.
        /// </summary>
        private int miSequencePlayTimeOut;
        /// <summary>
        /// At most one sequence worker is kept here. SequencePlayTrigger starts a new one only when
        /// this is null or no longer alive.
        /// </summary>
        private Thread tSequencePlay;
        #endregion

        //alarm sound change to use AudioPlayer
        private Thread AlarmSoundThread;
        /// <summary>
        /// Created fresh by each StartDetectAlarm, set by WaitDetectAlarmForStop to ask the sound
        /// thread to exit, and closed and cleared by FreeDetectAlarm.
        /// </summary>
        private ManualResetEvent stopSoundEvent = null;
        /// <summary>
        /// Passed to every DVRNetRequest constructor and to GetImages, both here and from Channel
        /// through GetParent(). Null means no proxy object is handed over.
        /// </summary>
        private WebProxy m_WebProxy = null;

        private System.ComponentModel.Container components = null;

        #endregion

        #region "DivisionMonitor class Events"
        public event WorkStateChangedCallBack WorkStateChanged;
        /// <summary>
        /// Called from SequencePlayThread and from Channel.ShowImage on the thread that processes
        /// the frame. Handlers therefore run off the UI thread on those paths and must marshal
        /// before touching controls.
        /// </summary>
        protected virtual void OnWorkStateChanged(Channel ch, ImgWorkStatus dwOldWorkState, ImgWorkStatus dwNewWorkState)
        {
            if (WorkStateChanged != null)
            {
                // Storing the new state here makes it the baseline for the next comparison, but
                // only when at least one handler is attached.
                this.mImgWorkState = dwNewWorkState;
                WorkStateChangedEventArgs e = new WorkStateChangedEventArgs();
                e.SenderChannel = ch;
                e.OldWorkState = dwOldWorkState;
                e.NewWorkState = dwNewWorkState;
                WorkStateChanged(this, e);
            }
        }

        /// <summary>
        /// 監視器工作狀態改變時旗標狀態改變事件
        /// </summary>
        public class WorkStateChangedEventArgs : System.EventArgs
        {
            #region "Event State"

            /// <summary>
            /// Filled field by field by OnWorkStateChanged before the event fires. Handlers read
            /// the previous and new monitor work state and the Channel whose frame caused the
            /// change.
            /// </summary>
            private ImgWorkStatus mOldWorkState;
            private ImgWorkStatus mNewWorkState;
            private Channel mCh;

            public ImgWorkStatus OldWorkState
            {
                get
                {
                    // The previous value is the monitor-wide state, which another channel's frame
                    // may have set, not this channel's own last state.
                    return this.mOldWorkState;
                }
                set
                {
                    this.mOldWorkState = value;
                }
            }

            public ImgWorkStatus NewWorkState
            {
                get
                {
                    return this.mNewWorkState;
                }
                set
                {
                    this.mNewWorkState = value;
                }
            }

            /// <summary>
            /// Refers to the Channel object the frame belonged to. A later SetDivision replaces the
            /// Channel objects, so a kept reference can point at a cell that is no longer shown.
            /// </summary>
            public Channel SenderChannel
            {
                get
                {
                    return this.mCh;
                }
                set
                {
                    this.mCh = value;
                }
            }

            #endregion
        }

        /// <summary>
        /// 加入工作狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void AddOnWorkStateChanged(WorkStateChangedCallBack handler)
        {
            // Assigning the handler when the event is empty yields the same invocation list that
            // += would build. Adding the same handler twice makes it run twice per event.
            if (this.WorkStateChanged == null)
                this.WorkStateChanged = handler;
            else
                this.WorkStateChanged += handler;
        }

        /// <summary>
        /// 移除工作狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void RemoveOnWorkStateChanged(WorkStateChangedCallBack handler)
        {
            // Removing a handler that was never added leaves the invocation list unchanged. If the
            // handler was added twice, one removal leaves one copy.
            this.WorkStateChanged -= handler;
        }

        public event PlayRateChangedCallBack PlayRateChanged;
        /// <summary>
        /// Unlike the other raisers, this one wraps the handler call. An exception thrown by a
        /// subscriber is reported through Debug.Assert and swallowed, so it cannot reach the worker
        /// loop that raised it.
        /// </summary>
        protected virtual void OnPlayRateChanged(Channel ch, short sOldPlayRate, short sNewPlayRate, ImgWorkStatus dwNewWorkState)
        {
            if (PlayRateChanged != null)
            {
                try
                {
                    // The rate is stored before the handlers run and only when someone subscribes.
                    // Frame processing compares the next header's rate with this value.
                    this.mImgPlayRate = sNewPlayRate;
                    PlayRateChangedEventArgs e = new PlayRateChangedEventArgs();
                    e.SenderChannel = ch;
                    e.OldPlayRate = sOldPlayRate;
                    e.NewPlayRate = sNewPlayRate;
                    e.NewWorkState = dwNewWorkState;
                    PlayRateChanged(this, e);
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Debug.Assert(false, ex.Message);
                }
            }
        }

        /// <summary>
        /// 監視器工作狀態中的播放速率改變事件
        /// </summary>
        public class PlayRateChangedEventArgs : System.EventArgs
        {
            #region "Event State"

            /// <summary>
            /// Filled by OnPlayRateChanged. NewWorkState lets a handler tell whether the rate
            /// belongs to play, pause or live frames without reading the monitor.
            /// </summary>
            private short mOldPlayRate;
            private short mNewPlayRate;
            private ImgWorkStatus mNewWorkState;
            private Channel mCh;

            public short OldPlayRate
            {
                get
                {
                    return this.mOldPlayRate;
                }
                set
                {
                    this.mOldPlayRate = value;
                }
            }

            public short NewPlayRate
            {
                get
                {
                    return this.mNewPlayRate;
                }
                set
                {
                    this.mNewPlayRate = value;
                }
            }

            public ImgWorkStatus NewWorkState
            {
                get
                {
                    return this.mNewWorkState;
                }
                set
                {
                    this.mNewWorkState = value;
                }
            }

            public Channel SenderChannel
            {
                get
                {
                    return this.mCh;
                }
                set
                {
                    this.mCh = value;
                }
            }

            #endregion
        }

        /// <summary>
        /// 加入播放速率改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void AddOnPlayRateChanged(PlayRateChangedCallBack handler)
        {
            // Same pattern as the other Add methods: the first handler is assigned, later ones are
            // combined.
            if (this.PlayRateChanged == null)
                this.PlayRateChanged = handler;
            else
                this.PlayRateChanged += handler;
        }

        /// <summary>
        /// 移除播放速率改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void RemoveOnPlayRateChanged(PlayRateChangedCallBack handler)
        {
            this.PlayRateChanged -= handler;
        }

        /// <summary>
        /// 取得接收影像結束(節點到)事件
        /// </summary>
        public event ToEndCallBack ToEndHappened;
        /// <summary>
        /// In every call shown the info string is either "EOF" or "TOP", taken from the frame
        /// header status or from the batch item's ImageState.
        /// </summary>
        protected virtual void OnToEndHappened(Channel ch, string sEndInfo)
        {
            if (ToEndHappened != null)
            {
                ToEndHappenedEventArgs e = new ToEndHappenedEventArgs();
                e.SenderChannel = ch;
                e.EndInfo = sEndInfo;
                ToEndHappened(this, e);
            }
        }

        /// <summary>
        /// 取得影像結束(節點到)的事件
        /// </summary>
        public class ToEndHappenedEventArgs : System.EventArgs
        {
            #region "Event State"

            /// <summary>
            /// Carries the "EOF" or "TOP" marker string set by OnToEndHappened.
            /// </summary>
            private string msEndInfo;
            private Channel mCh;

            public string EndInfo
            {
                get
                {
                    return this.msEndInfo;
                }
                set
                {
                    this.msEndInfo = value;
                }
            }

            public Channel SenderChannel
            {
                get
                {
                    return this.mCh;
                }
                set
                {
                    this.mCh = value;
                }
            }

            #endregion
        }

        /// <summary>
        /// 加入影像結束(節點到)的事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void AddOnToEndHappened(ToEndCallBack handler)
        {
            // Duplicate registrations are kept, so each copy is called once per end marker.
            if (this.ToEndHappened == null)
                this.ToEndHappened = handler;
            else
                this.ToEndHappened += handler;
        }

        /// <summary>
        /// 移除影像結束(節點到)的事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void RemoveOnToEndHappened(ToEndCallBack handler)
        {
            this.ToEndHappened -= handler;
        }

        /// <summary>
        /// 取得連線失敗的事件
        /// </summary>
        public event ConnectFailCallBack ConnectFail;
        /// <summary>
        /// The response string is the non-empty error text returned by DVRNetRequest.WaitRequest or
        /// IDVRImages.GetImages. Callers usually pause 200 ms after raising this.
        /// </summary>
        protected virtual void OnConnectFail(Channel ch, string sResponseString)
        {
            if (ConnectFail != null)
            {
                ConnectFailEventArgs e = new ConnectFailEventArgs();
                e.SenderChannel = ch;
                e.ResponseString = sResponseString;
                ConnectFail(this, e);
            }
        }

        /// <summary>
        /// 取得連線失敗的事件
        /// </summary>
        public class ConnectFailEventArgs : System.EventArgs
        {
            #region "Event State"

            /// <summary>
            /// Holds the error text exactly as the request layer returned it. It is not parsed
            /// here.
            /// </summary>
            private string mResponseString;
            private Channel mCh;

            public string ResponseString
            {
                get
                {
                    return this.mResponseString;
                }
                set
                {
                    this.mResponseString = value;
                }
            }

            public Channel SenderChannel
            {
                get
                {
                    return this.mCh;
                }
                set
                {
                    this.mCh = value;
                }
            }

            #endregion
        }

        /// <summary>
        /// 加入連線失敗的事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void AddOnConnectFail(ConnectFailCallBack handler)
        {
            // The first handler is assigned directly and later ones are added to the list.
            if (this.ConnectFail == null)
                this.ConnectFail = handler;
            else
                this.ConnectFail += handler;
        }

        /// <summary>
        /// 移除連線失敗的事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void RemoveOnConnectFail(ConnectFailCallBack handler)
        {
            this.ConnectFail -= handler;
        }

        /// <summary>
        /// 監視器工作狀態改變時旗標狀態改變事件
        /// </summary>
        public event WorkStateRecChangedCallBack WorkStateRecChanged;
        /// <summary>
        /// Stores both the overall work state and the record state, so a record change also moves
        /// the work-state baseline that WorkStateChanged compares against.
        /// </summary>
        protected virtual void OnWorkStateRecChanged(Channel ch, ImgRecordState dwOldRecWorkState, ImgRecordState dwNewRecWorkState, ImgWorkStatus dwNewWorkState)
        {
            if (WorkStateRecChanged != null)
            {
                this.mImgWorkState = dwNewWorkState;
                this.mImgRecWorkState = dwNewRecWorkState;
                WorkStateRecChangedEventArgs e = new WorkStateRecChangedEventArgs();
                e.SenderChannel = ch;
                e.OldRecWorkState = dwOldRecWorkState;
                e.NewRecWorkState = dwNewRecWorkState;
                e.NewWorkState = dwNewWorkState;
                WorkStateRecChanged(this, e);
            }
        }

        /// <summary>
        /// 監視器工作狀態中的錄影狀態改變事件
        /// </summary>
        public class WorkStateRecChangedEventArgs : System.EventArgs
        {
            #region "Event State"

            /// <summary>
            /// Besides the record transition, handlers get the work state decoded from the same
            /// frame.
            /// </summary>
            private ImgWorkStatus mNewWorkState;
            private ImgRecordState mOldRecWorkState;
            private ImgRecordState mNewRecWorkState;
            private Channel mCh;

            public ImgWorkStatus NewWorkState
            {
                get
                {
                    return this.mNewWorkState;
                }
                set
                {
                    this.mNewWorkState = value;
                }
            }

            public ImgRecordState OldRecWorkState
            {
                get
                {
                    return this.mOldRecWorkState;
                }
                set
                {
                    this.mOldRecWorkState = value;
                }
            }

            public ImgRecordState NewRecWorkState
            {
                get
                {
                    return this.mNewRecWorkState;
                }
                set
                {
                    this.mNewRecWorkState = value;
                }
            }

            public Channel SenderChannel
            {
                get
                {
                    return this.mCh;
                }
                set
                {
                    this.mCh = value;
                }
            }
            #endregion
        }

        /// <summary>
        /// 加入工作狀態錄影狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void AddOnWorkStateRecChanged(WorkStateRecChangedCallBack handler)
        {
            // Duplicate handlers are kept and each runs once per record change.
            if (this.WorkStateRecChanged == null)
                this.WorkStateRecChanged = handler;
            else
                this.WorkStateRecChanged += handler;
        }

        /// <summary>
        /// 移除工作狀態錄影狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void RemoveOnWorkStateRecChanged(WorkStateRecChangedCallBack handler)
        {
            this.WorkStateRecChanged -= handler;
        }

        /// <summary>
        /// 監視器工作狀態改變時旗標狀態改變事件
        /// </summary>
        public event WorkStateMotionAlarmChangedCallBack WorkStateMotionAlarmChanged;
        /// <summary>
        /// Stores the work state and the motion state. The non-3024 notify path compares against
        /// the channel's own lastMotionState instead of this field.
        /// </summary>
        protected virtual void OnWorkStateMotionAlarmChanged(Channel ch, ImgMotionAlarmState dwOldMotionAlarmWorkState, ImgMotionAlarmState dwNewMotionAlarmWorkState, ImgWorkStatus dwNewWorkState)
        {
            if (WorkStateMotionAlarmChanged != null)
            {
                this.mImgWorkState = dwNewWorkState;
                this.mImgMotionAlarmState = dwNewMotionAlarmWorkState;
                WorkStateMotionAlarmChangedEventArgs e = new WorkStateMotionAlarmChangedEventArgs();
                e.SenderChannel = ch;
                e.OldMotionAlarmWorkState = dwOldMotionAlarmWorkState;
                e.NewMotionAlarmWorkState = dwNewMotionAlarmWorkState;
                e.NewWorkState = dwNewWorkState;
                WorkStateMotionAlarmChanged(this, e);
            }
        }

        /// <summary>
        /// 監視器工作狀態中的移動偵測狀態改變事件
        /// </summary>
        public class WorkStateMotionAlarmChangedEventArgs : System.EventArgs
        {
            #region "Event State"

            /// <summary>
            /// Carries the monitor-wide previous motion state, the new motion state and the work
            /// state of the same frame.
            /// </summary>
            private ImgWorkStatus mNewWorkState;
            private ImgMotionAlarmState mOldMotionAlarmWorkState;
            private ImgMotionAlarmState mNewMotionAlarmWorkState;
            private Channel mCh;

            public ImgWorkStatus NewWorkState
            {
                get
                {
                    return this.mNewWorkState;
                }
                set
                {
                    this.mNewWorkState = value;
                }
            }


            public ImgMotionAlarmState OldMotionAlarmWorkState
            {
                get
                {
                    return this.mOldMotionAlarmWorkState;
                }
                set
                {
                    this.mOldMotionAlarmWorkState = value;
                }
            }

            public ImgMotionAlarmState NewMotionAlarmWorkState
            {
                get
                {
                    return this.mNewMotionAlarmWorkState;
                }
                set
                {
                    this.mNewMotionAlarmWorkState = value;
                }
            }

            public Channel SenderChannel
            {
                get
                {
                    return this.mCh;
                }
                set
                {
                    this.mCh = value;
                }
            }
            #endregion
        }

        /// <summary>
        /// 加入工作狀態移動偵測狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void AddOnWorkStateMotionAlarmChanged(WorkStateMotionAlarmChangedCallBack handler)
        {
            // The first handler is assigned, later ones are combined.
            if (this.WorkStateMotionAlarmChanged == null)
                this.WorkStateMotionAlarmChanged = handler;
            else
                this.WorkStateMotionAlarmChanged += handler;
        }

        /// <summary>
        /// 移除工作狀態移動偵測狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void RemoveOnWorkStateMotionAlarmChanged(WorkStateMotionAlarmChangedCallBack handler)
        {
            this.WorkStateMotionAlarmChanged -= handler;
        }

        /// <summary>
        /// 監視器工作狀態改變時旗標狀態改變事件
        /// </summary>
        public event WorkStateSensorAlarmChangedCallBack WorkStateSensorAlarmChanged;
        /// <summary>
        /// Mirrors the motion raiser for the sensor alarm: the new work state and sensor state
        /// become the stored baselines when anyone subscribes.
        /// </summary>
        protected virtual void OnWorkStateSensorAlarmChanged(Channel ch, ImgSensorAlarmState dwOldSensorAlarmWorkState, ImgSensorAlarmState dwNewSensorAlarmWorkState, ImgWorkStatus dwNewWorkState)
        {
            if (WorkStateSensorAlarmChanged != null)
            {
                this.mImgWorkState = dwNewWorkState;
                this.mImgSensorAlarmState = dwNewSensorAlarmWorkState;
                WorkStateSensorAlarmChangedEventArgs e = new WorkStateSensorAlarmChangedEventArgs();
                e.SenderChannel = ch;
                e.OldSensorAlarmWorkState = dwOldSensorAlarmWorkState;
                e.NewSensorAlarmWorkState = dwNewSensorAlarmWorkState;
                e.NewWorkState = dwNewWorkState;
                WorkStateSensorAlarmChanged(this, e);
            }
        }

        /// <summary>
        /// 監視器工作狀態中的感應偵測狀態改變事件
        /// </summary>
        public class WorkStateSensorAlarmChangedEventArgs : System.EventArgs
        {
            #region "Event State"

            /// <summary>
            /// The previous sensor state is the monitor-wide value, not the channel's own
            /// lastSensorState.
            /// </summary>
            private ImgWorkStatus mNewWorkState;
            private ImgSensorAlarmState mOldSensorAlarmWorkState;
            private ImgSensorAlarmState mNewSensorAlarmWorkState;
            private Channel mCh;

            public ImgWorkStatus NewWorkState
            {
                get
                {
                    return this.mNewWorkState;
                }
                set
                {
                    this.mNewWorkState = value;
                }
            }

            public ImgSensorAlarmState OldSensorAlarmWorkState
            {
                get
                {
                    return this.mOldSensorAlarmWorkState;
                }
                set
                {
                    this.mOldSensorAlarmWorkState = value;
                }
            }

            public ImgSensorAlarmState NewSensorAlarmWorkState
            {
                get
                {
                    return this.mNewSensorAlarmWorkState;
                }
                set
                {
                    this.mNewSensorAlarmWorkState = value;
                }
            }

            public Channel SenderChannel
            {
                get
                {
                    return this.mCh;
                }
                set
                {
                    this.mCh = value;
                }
            }
            #endregion
        }

        /// <summary>
        /// 加入工作狀態感應偵測狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void AddOnWorkStateSensorAlarmChanged(WorkStateSensorAlarmChangedCallBack handler)
        {
            // The first handler is assigned, later ones are combined.
            if (this.WorkStateSensorAlarmChanged == null)
                this.WorkStateSensorAlarmChanged = handler;
            else
                this.WorkStateSensorAlarmChanged += handler;
        }

        /// <summary>
        /// 移除工作狀態感應偵測狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void RemoveOnWorkStateSensorAlarmChanged(WorkStateSensorAlarmChangedCallBack handler)
        {
            this.WorkStateSensorAlarmChanged -= handler;
        }

        /// <summary>
        /// 監視器工作狀態改變時訊號遺失狀態改變事件
        /// </summary>
        public event WorkStateVlossChangedCallBack WorkStateVlossChanged;
        /// <summary>
        /// Only the vloss byte is stored. The work state is left alone here, and the caller raises
        /// this only on the MCODE_3024 path and in the batch path.
        /// </summary>
        protected virtual void OnWorkStateVlossChanged(Channel ch, Byte dwOldVlossWorkState, Byte dwNewVlossWorkState)
        {
            if (WorkStateVlossChanged != null)
            {
                this.mImgVlossState = dwNewVlossWorkState;
                WorkStateVlossChangedEventArgs e = new WorkStateVlossChangedEventArgs();
                e.SenderChannel = ch;
                e.OldVlossWorkState = dwOldVlossWorkState;
                e.NewVlossWorkState = dwNewVlossWorkState;
                WorkStateVlossChanged(this, e);
            }
        }

        /// <summary>
        /// 監視器工作狀態中的偵測訊號遺失狀態改變事件
        /// </summary>
        public class WorkStateVlossChangedEventArgs : System.EventArgs
        {
            #region "Event State"

            /// <summary>
            /// Both values are raw bytes taken from the frame or the batch item. This class does
            /// not interpret them.
            /// </summary>
            private Byte mOldVlossWorkState;
            private Byte mNewVlossWorkState;
            private Channel mCh;

            public Byte OldVlossWorkState
            {
                get
                {
                    return this.mOldVlossWorkState;
                }
                set
                {
                    this.mOldVlossWorkState = value;
                }
            }

            public Byte NewVlossWorkState
            {
                get
                {
                    return this.mNewVlossWorkState;
                }
                set
                {
                    this.mNewVlossWorkState = value;
                }
            }

            public Channel SenderChannel
            {
                get
                {
                    return this.mCh;
                }
                set
                {
                    this.mCh = value;
                }
            }

            #endregion
        }

        /// <summary>
        /// 加入工作狀態訊號遺失狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void AddOnWorkStateVlossChanged(WorkStateVlossChangedCallBack handler)
        {
            // The first handler is assigned, later ones are combined.
            if (this.WorkStateVlossChanged == null)
                this.WorkStateVlossChanged = handler;
            else
                this.WorkStateVlossChanged += handler;
        }

        /// <summary>
        /// 移除工作狀態訊號遺失狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void RemoveOnWorkStateVlossChanged(WorkStateVlossChangedCallBack handler)
        {
            this.WorkStateVlossChanged -= handler;
        }

        /// <summary>
        /// 監視器工作狀態改變時移動偵測狀態改變事件
        /// </summary>
        public event WorkStateNotifyIconMotionAlarmChangedCallBack WorkStateNotifyIconMotionAlarmChanged;
        /// <summary>
        /// In the calls shown the message is "1" when the change was measured against the
        /// monitor-wide motion state, which is the MCODE_3024 and batch paths. It is "2" when it
        /// was measured against the channel's own lastMotionState, which covers every other code.
        /// Only the motion state is stored.
        /// </summary>
        protected virtual void OnWorkStateNotifyIconMotionAlarmChanged(Channel ch, ImgMotionAlarmState dwOldMotionAlarmWorkState, ImgMotionAlarmState dwNewMotionAlarmWorkState, string dwstrNotifyIconMessage)
        {
            if (WorkStateNotifyIconMotionAlarmChanged != null)
            {
                this.mImgMotionAlarmState = dwNewMotionAlarmWorkState;
                WorkStateNotifyIconMotionAlarmChangedEventArgs e = new WorkStateNotifyIconMotionAlarmChangedEventArgs();
                e.SenderChannel = ch;
                e.OldMotionAlarmWorkState = dwOldMotionAlarmWorkState;
                e.NewMotionAlarmWorkState = dwNewMotionAlarmWorkState;
                e.NotifyIconMessage = dwstrNotifyIconMessage;
                WorkStateNotifyIconMotionAlarmChanged(this, e);
            }
        }

        /// <summary>
        /// 通知視窗主程式狀態中的移動偵測狀態改變事件
        /// </summary>
        public class WorkStateNotifyIconMotionAlarmChangedEventArgs : System.EventArgs
        {
            #region "Event State"

            /// <summary>
            /// Same motion transition as WorkStateMotionAlarmChangedEventArgs, plus the "1" or "2"
            /// marker string.
            /// </summary>
            private ImgMotionAlarmState mOldMotionAlarmWorkState;
            private ImgMotionAlarmState mNewMotionAlarmWorkState;
            private Channel mCh;
            private string strMessage;

            public ImgMotionAlarmState OldMotionAlarmWorkState
            {
                get
                {
                    return this.mOldMotionAlarmWorkState;
                }
                set
                {
                    this.mOldMotionAlarmWorkState = value;
                }
            }

            public ImgMotionAlarmState NewMotionAlarmWorkState
            {
                get
                {
                    return this.mNewMotionAlarmWorkState;
                }
                set
                {
                    this.mNewMotionAlarmWorkState = value;
                }
            }

            public Channel SenderChannel
            {
                get
                {
                    return this.mCh;
                }
                set
                {
                    this.mCh = value;
                }
            }

            public string NotifyIconMessage
            {
                get
                {
                    return this.strMessage;
                }
                set
                {
                    this.strMessage = value;
                }
            }
            #endregion
        }

        /// <summary>
        /// 加入通知視窗主程式工作狀態移動偵測狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void AddOnWorkStateNotifyIconMotionAlarmChanged(WorkStateNotifyIconMotionAlarmChangedCallBack handler)
        {
            // The first handler is assigned, later ones are combined.
            if (this.WorkStateNotifyIconMotionAlarmChanged == null)
                this.WorkStateNotifyIconMotionAlarmChanged = handler;
            else
                this.WorkStateNotifyIconMotionAlarmChanged += handler;
        }

        /// <summary>
        /// 移除通知視窗主程式工作狀態移動偵測狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void RemoveOnWorkStateNotifyIconMotionAlarmChanged(WorkStateNotifyIconMotionAlarmChangedCallBack handler)
        {
            this.WorkStateNotifyIconMotionAlarmChanged -= handler;
        }

        /// <summary>
        /// 監視器工作狀態改變時感應偵測狀態改變事件
        /// </summary>
        public event WorkStateNotifyIconSensorAlarmChangedCallBack WorkStateNotifyIconSensorAlarmChanged;
        /// <summary>
        /// The sensor counterpart of the motion notify raiser, with the same "1" or "2" marker
        /// meaning. It stores only the sensor state.
        /// </summary>
        protected virtual void OnWorkStateNotifyIconSensorAlarmChanged(Channel ch, ImgSensorAlarmState dwOldSensorAlarmWorkState, ImgSensorAlarmState dwNewSensorAlarmWorkState, string dwstrNotifyIconMessage)
        {
            if (WorkStateNotifyIconSensorAlarmChanged != null)
            {
                this.mImgSensorAlarmState = dwNewSensorAlarmWorkState;
                WorkStateNotifyIconSensorAlarmChangedEventArgs e = new WorkStateNotifyIconSensorAlarmChangedEventArgs();
                e.SenderChannel = ch;
                e.OldSensorAlarmWorkState = dwOldSensorAlarmWorkState;
                e.NewSensorAlarmWorkState = dwNewSensorAlarmWorkState;
                e.NotifyIconMessage = dwstrNotifyIconMessage;
                WorkStateNotifyIconSensorAlarmChanged(this, e);
            }
        }

        /// <summary>
        /// 通知視窗主程式狀態中的感應偵測狀態改變事件
        /// </summary>
        public class WorkStateNotifyIconSensorAlarmChangedEventArgs : System.EventArgs
        {
            #region "Event State"

            /// <summary>
            /// Same sensor transition as WorkStateSensorAlarmChangedEventArgs, plus the marker
            /// string.
            /// </summary>
            private ImgSensorAlarmState mOldSensorAlarmWorkState;
            private ImgSensorAlarmState mNewSensorAlarmWorkState;
            private Channel mCh;
            private string strMessage;

            public ImgSensorAlarmState OldSensorAlarmWorkState
            {
                get
                {
                    return this.mOldSensorAlarmWorkState;
                }
                set
                {
                    this.mOldSensorAlarmWorkState = value;
                }
            }

            public ImgSensorAlarmState NewSensorAlarmWorkState
            {
                get
                {
                    return this.mNewSensorAlarmWorkState;
                }
                set
                {
                    this.mNewSensorAlarmWorkState = value;
                }
            }

            public Channel SenderChannel
            {
                get
                {
                    return this.mCh;
                }
                set
                {
                    this.mCh = value;
                }
            }

            public string NotifyIconMessage
            {
                get
                {
                    return this.strMessage;
                }
                set
                {
                    this.strMessage = value;
                }
            }
            #endregion
        }

        /// <summary>
        /// 加入通知視窗主程式工作狀態感應偵測狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void AddOnWorkStateNotifyIconSensorAlarmChanged(WorkStateNotifyIconSensorAlarmChangedCallBack handler)
        {
            // The first handler is assigned, later ones are combined.
            if (this.WorkStateNotifyIconSensorAlarmChanged == null)
                this.WorkStateNotifyIconSensorAlarmChanged = handler;
            else
                this.WorkStateNotifyIconSensorAlarmChanged += handler;
        }

        /// <summary>
        /// 移除通知視窗主程式工作狀態感應偵測狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void RemoveOnWorkStateNotifyIconSensorAlarmChanged(WorkStateNotifyIconSensorAlarmChangedCallBack handler)
        {
            this.WorkStateNotifyIconSensorAlarmChanged -= handler;
        }

        /// <summary>
        /// 監視器工作狀態改變時硬碟滿狀態改變事件
        /// </summary>
        public event WorkStateDiskFullChangedCallBack WorkStateDiskFullChanged;
        /// <summary>
        /// Carries no channel. Disk state is treated as belonging to the whole device, and only the
        /// MCODE_3016, MCODE_3009 and MCODE_3004 paths raise it.
        /// </summary>
        protected virtual void OnWorkStateDiskFullChanged(ImgDiskFullState dwOldDiskFullWorkState, ImgDiskFullState dwNewDiskFullWorkState)
        {
            if (WorkStateDiskFullChanged != null)
            {
                this.mImgDiskFullState = dwNewDiskFullWorkState;
                WorkStateDiskFullChangedEventArgs e = new WorkStateDiskFullChangedEventArgs();
                e.OldDiskFullWorkState = dwOldDiskFullWorkState;
                e.NewDiskFullWorkState = dwNewDiskFullWorkState;
                WorkStateDiskFullChanged(this, e);
            }
        }

        /// <summary>
        /// 監視器工作狀態中的硬碟滿狀態改變事件
        /// </summary>
        public class WorkStateDiskFullChangedEventArgs : System.EventArgs
        {
            #region "Event State"

            /// <summary>
            /// Old and new disk-full states only, with no sender channel.
            /// </summary>
            private ImgDiskFullState mOldDiskFullWorkState;
            private ImgDiskFullState mNewDiskFullWorkState;

            public ImgDiskFullState OldDiskFullWorkState
            {
                get
                {
                    return this.mOldDiskFullWorkState;
                }
                set
                {
                    this.mOldDiskFullWorkState = value;
                }
            }

            public ImgDiskFullState NewDiskFullWorkState
            {
                get
                {
                    return this.mNewDiskFullWorkState;
                }
                set
                {
                    this.mNewDiskFullWorkState = value;
                }
            }
            #endregion
        }

        /// <summary>
        /// 加入工作狀態硬碟滿狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void AddOnWorkStateDiskFullChanged(WorkStateDiskFullChangedCallBack handler)
        {
            // The first handler is assigned, later ones are combined.
            if (this.WorkStateDiskFullChanged == null)
                this.WorkStateDiskFullChanged = handler;
            else
                this.WorkStateDiskFullChanged += handler;
        }

        /// <summary>
        /// 移除工作狀態硬碟滿狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void RemoveOnWorkStateDiskFullChanged(WorkStateDiskFullChangedCallBack handler)
        {
            this.WorkStateDiskFullChanged -= handler;
        }

        /// <summary>
        /// 監視器工作狀態改變時硬碟錯誤狀態改變事件
        /// </summary>
        public event WorkStateDiskErrorChangedCallBack WorkStateDiskErrorChanged;
        /// <summary>
        /// Like the disk-full raiser: no channel, stored only when subscribed, and raised only for
        /// the three codes that share JpegHeader3016.
        /// </summary>
        protected virtual void OnWorkStateDiskErrorChanged(ImgDiskErrorState dwOldDiskErrorWorkState, ImgDiskErrorState dwNewDiskErrorWorkState)
        {
            if (WorkStateDiskErrorChanged != null)
            {
                this.mImgDiskErrorState = dwNewDiskErrorWorkState;
                WorkStateDiskErrorChangedEventArgs e = new WorkStateDiskErrorChangedEventArgs();
                e.OldDiskErrorWorkState = dwOldDiskErrorWorkState;
                e.NewDiskErrorWorkState = dwNewDiskErrorWorkState;
                WorkStateDiskErrorChanged(this, e);
            }
        }

        /// <summary>
        /// 監視器工作狀態中的硬碟錯誤狀態改變事件
        /// </summary>
        public class WorkStateDiskErrorChangedEventArgs : System.EventArgs
        {
            #region "Event State"

            /// <summary>
            /// Holds the enum decoded from the header's IsDiskError value 0 through 7.
            /// </summary>
            private ImgDiskErrorState mOldDiskErrorWorkState;
            private ImgDiskErrorState mNewDiskErrorWorkState;

            public ImgDiskErrorState OldDiskErrorWorkState
            {
                get
                {
                    return this.mOldDiskErrorWorkState;
                }
                set
                {
                    this.mOldDiskErrorWorkState = value;
                }
            }

            public ImgDiskErrorState NewDiskErrorWorkState
            {
                get
                {
                    return this.mNewDiskErrorWorkState;
                }
                set
                {
                    this.mNewDiskErrorWorkState = value;
                }
            }
            #endregion
        }

        /// <summary>
        /// 加入工作狀態硬碟錯誤狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void AddOnWorkStateDiskErrorChanged(WorkStateDiskErrorChangedCallBack handler)
        {
            // The first handler is assigned, later ones are combined.
            if (this.WorkStateDiskErrorChanged == null)
                this.WorkStateDiskErrorChanged = handler;
            else
                this.WorkStateDiskErrorChanged += handler;
        }

        /// <summary>
        /// 移除工作狀態硬碟錯誤狀態改變事件
        /// </summary>
        /// <param name="handler">事件控制代碼</param>
        public void RemoveOnWorkStateDiskErrorChanged(WorkStateDiskErrorChangedCallBack handler)
        {
            this.WorkStateDiskErrorChanged -= handler;
        }

        #region "Delegate funcs"

        /// <summary>
        /// Every raiser passes the monitor itself as sender. The channel, when there is one,
        /// travels in the event args.
        /// </summary>
        public delegate void WorkStateChangedCallBack(object sender, WorkStateChangedEventArgs e);
        public delegate void PlayRateChangedCallBack(object sender, PlayRateChangedEventArgs e);
        public delegate void ToEndCallBack(object sender, ToEndHappenedEventArgs e);
        public delegate void ConnectFailCallBack(object sender, ConnectFailEventArgs e);
        public delegate void WorkStateRecChangedCallBack(object sender, WorkStateRecChangedEventArgs e);
        public delegate void WorkStateMotionAlarmChangedCallBack(object sender, WorkStateMotionAlarmChangedEventArgs e);
        public delegate void WorkStateSensorAlarmChangedCallBack(object sender, WorkStateSensorAlarmChangedEventArgs e);
        public delegate void WorkStateVlossChangedCallBack(object sender, WorkStateVlossChangedEventArgs e);
        public delegate void WorkStateNotifyIconMotionAlarmChangedCallBack(object sender, WorkStateNotifyIconMotionAlarmChangedEventArgs e);
        public delegate void WorkStateNotifyIconSensorAlarmChangedCallBack(object sender, WorkStateNotifyIconSensorAlarmChangedEventArgs e);
        public delegate void WorkStateDiskFullChangedCallBack(object sender, WorkStateDiskFullChangedEventArgs e);
        public delegate void WorkStateDiskErrorChangedCallBack(object sender, WorkStateDiskErrorChangedEventArgs e);
        #endregion

        #endregion

        #region 建構元件

        /// <summary>
        /// The order matters here. The appearance fields must be set before SetDivision, because it
        /// copies them into the new panels. The alarm arrays must exist before the setAll...
        /// helpers run, because they write into them.
        /// </summary>
        public DivisionMonitor()
        {
            // 這個呼叫是 Windows Form 設計工具所必須的。
            InitializeComponent();

            // Matches the DefaultValue attributes on the properties, so the designer treats these
            // as unchanged.
            miChannelBorderWidth = 1;
            mChannelBorderColor = Color.White;
            mChannelScreenColor = Color.Black;
            mChannelHoverColor = Color.Red;
            mChannelMouseFocus = true;
            mChannelsSizeMode = ImageSizeMode.StretchImage;
            mChannelBrandImage = null;

            // The label colours are half transparent (alpha 125) for the fill and fully opaque for
            // the outline.
            mDisplayChannelMode = DisplayChannelMode.All;
            mDisplayCHColor = Color.FromArgb(125, Color.Red);
            mDisplayCHBorderColor = Color.FromArgb(255, Color.White);
            // A FontFamily is created by name here. Paint builds a new Font from it on every
            // repaint.
            mDisplayCHFontFamily = new FontFamily("Arial Black");
            mAlarmBuzzerOn = true;

            mDisplayRecordTime = true;
            mDisplayRecordData = 0;
            mDisplayRTColor = Color.FromArgb(125, Color.Red);
            mDisplayRTBorderColor = Color.FromArgb(255, Color.White);
            mDisplayRTFontFamily = new FontFamily("Arial Black");

            mImgWorkState = ImgWorkStatus.None;
            mImgPlayRate = 0;

            // MCODE_3016 selects JpegHeader3016 and enables the disk events.
            strMachineCode = MCODE_3016;

            // Both default to true, so Channel.Run starts per-channel threads unless the host
            // turns UseMultiPlay off.
            mbSupportMultiPlay = true;
            mbUseMultiPlay = true;

            miSequencePlayTimeOut = 10000;
            // Goes through the property. Any first decoded vloss byte other than 0xff then counts
            // as a change.
            this.MonitorVlossWorkState = 0xff;

            // The field is set directly, so the DivisionMode setter and its AllClose and font
            // switch are skipped during construction.
            this.mDivisionMode = DivisionMode.Division16;

            // For Division16 the setter would choose 14. These sizes stay 16 until DivisionMode is
            // assigned through the property.
            this.mfDisplayCHFontSize = 16;
            this.mfDisplayRTFontSize = 16;

            // Builds 16 cells from the control's size at this moment. Later size changes go
            // through the Resize handler and AdjustDivisionSize.
            SetDivision(mDivisionMode);

            // Sized for the largest grid, so every cell number from 1 to 16 has a slot whatever
            // the layout.
            this.mImgChannelsSensorAlarmState = new Boolean[(int)DivisionMode.Division16];
            setAllChannelsAlarmSoundSensor(false);
            this.mImgChannelsMotionAlarmState = new Boolean[(int)DivisionMode.Division16];
            setAllChannelsAlarmSoundMotion(false);
        }

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here. Channel threads, the sequence thread
            // and the alarm thread are ended by AllClose, Stop and StopDetectAlarm, not by
            // Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼
        /// <summary>
        /// 此為設計工具支援所必須的方法。
        /// 請勿使用程式碼編輯器修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "DivisionMonitor";
            this.Resize += new System.EventHandler(this.DivisionMonitor_Resize);
        }
        #endregion

        #endregion

        #region 定義元件專門的 Property (Database Binding)
        /// <summary>
        /// 設定或取得所有頻道(Channel)的邊界寬度
        /// </summary>
        [Category("Channels Setting"),Description("設定或取得所有頻道(Channel)的邊界寬度")]
        [DefaultValue(1)]
        public int ChannelsBorderWidth
        {
            // The setter validates the width, stores it and rebuilds the grid.
            get { return miChannelBorderWidth; }
            set 
            { 
                // Accepts 1 through 10. Zero, negatives and values above 10 throw before the field
                // changes.
                if(value<=0 || value>10)
                {
                    throw new Exception("The Width of ChannelsBorder Property Must be in 0 to 10");
                }

                miChannelBorderWidth = value;
                // SetDivision discards all Channel objects and builds new ones. Every cell loses
                // its Uri, title and state, and unlike the DivisionMode setter nothing is closed
                // first.
                SetDivision(mDivisionMode);
            }
        }

        /// <summary>
        /// 設定或取得所有頻道(Channel)的邊界顏色
        /// </summary>
        [Category("Channels Setting"), Description("設定或取得所有頻道(Channel)的邊界顏色")]
        [DefaultValue(typeof(Color), "White")]
        public Color ChannelsBorderColor
        {
            get { return mChannelBorderColor; }
            set 
            {
                // Stored first so that cells built later by SetDivision use it too.
                mChannelBorderColor = value;
                
                // Existing border panels are repainted with the new colour at once. A hovered cell
                // keeps its hover colour until the mouse leaves.
                foreach (Channel currCh in this.mChannels)
                {
                    currCh.BorderControl.BackColor = this.mChannelBorderColor;
                }
            }
        }

        /// <summary>
        /// 設定或取得所有頻道畫面的預設背景色
        /// </summary>
        [Category("Channels Setting"), Description("設定或取得所有頻道畫面的預設背景色")]
        [DefaultValue(typeof(Color), "Black")]
        public Color ChannelsScreenColor
        {
            get { return mChannelScreenColor; }
            set { 
                mChannelScreenColor = value;
                
                // Only the PictureBox background changes. It shows where no image covers the
                // screen.
                foreach (Channel currCh in this.mChannels)
                {
                    currCh.ScreenControl.BackColor = this.mChannelScreenColor;
                }
            }
        }

        /// <summary>
        /// 設定或取得所有頻道畫面的商標圖片,可於無顯示影像圖片時顯示
        /// </summary>
        [Category("Channels Setting"), Description("設定或取得所有頻道畫面的商標圖片,可於無顯示影像圖片時顯示")]
        [DefaultValue((Image)null)]
        public Image ChannelBrandImage
        {
            get { return mChannelBrandImage; }
            set 
            {
                this.mChannelBrandImage = value;
                // Channel.BrandImage also assigns the screen image at once, so a running cell
                // shows the brand until its next frame arrives.
                foreach (Channel currCh in mChannels)
                {
                    currCh.BrandImage = this.mChannelBrandImage;
                }
            }
        }

        /// <summary>
        /// 設定或取得發生Alarm 時是否需要Buzzer
        /// </summary>
        [Category("Channels Setting"), Description("設定或取得發生Alarm 時是否需要Buzzer")]
        [DefaultValue(true)]
        public bool AlarmBuzzerOn
        {
            get { return this.mAlarmBuzzerOn; }
            set
            {
                // Turning the buzzer off stops the sound thread and waits for it. Turning it on
                // does not start the thread; that happens on the next AllRun.
                this.mAlarmBuzzerOn = value;
                if(!this.mAlarmBuzzerOn)
                {
                    this.StopDetectAlarm();
                }
            }
        }

        /// <summary>
        /// 設定或取得當滑鼠移過頻道畫面時的邊界是否變更顏色
        /// </summary>
        [Category("Channels Setting"), Description("設定或取得當滑鼠移過頻道畫面時的邊界是否變更顏色")]
        [DefaultValue(true)]
        public bool ChannelMouseFocus
        {
            get { return this.mChannelMouseFocus; }
            // Read on every MouseEnter and MouseLeave of a screen, so a change applies to the next
            // hover.
            set { this.mChannelMouseFocus = value; }
        }

        /// <summary>
        /// 設定或取得當滑鼠移過頻道畫面時的邊界顏色
        /// </summary>
        [Category("Channels Setting"), Description("設定或取得當滑鼠移過頻道畫面時的邊界顏色")]
        [DefaultValue(typeof(Color), "Red")]
        public Color ChannelHoverColor
        {
            get { return mChannelHoverColor; }
            set { this.mChannelHoverColor = value; }
        }

        /// <summary>
        /// 設定或取得置放影像圖片時的SizeMode
        /// </summary>
        [Category("Channels Setting"), Description("設定或取得置放影像圖片時的SizeMode")]
        [DefaultValue(typeof(ImageSizeMode), "StretchImage")]
        public ImageSizeMode ChannelsSizeMode
        {
            get { return this.mChannelsSizeMode; }
            set 
            {
                this.mChannelsSizeMode = value;
                foreach (Channel currCh in this.mChannels)
                {
                    // GetRealSizeMode maps the value for each cell. Any value other than
                    // StretchImage or CenterImage becomes Normal.
                    currCh.ScreenControl.SizeMode = GetRealSizeMode(this.mChannelsSizeMode);
                }
            }
        }

        /// <summary>
        /// 設定或取得頻道左下角應該顯示的頻道字串
        /// </summary>
        [Category("Channels Setting"), Description("設定或取得頻道左下角應該顯示的頻道字串")]
        [DefaultValue(typeof(DisplayChannelMode), "All")]
        public DisplayChannelMode DisplayCHMode
        {
            get { return this.mDisplayChannelMode; }
            // Paint reads this each time, so a new mode appears only when a cell repaints, which
            // normally happens on its next frame.
            set { this.mDisplayChannelMode = value; }
        }

        /// <summary>
        /// 顯示頻道實際值使用的填充顏色
        /// </summary>
        [Category("Channels Setting"), Description("顯示頻道實際值使用的填充顏色")]
        [DefaultValue(typeof(Color), "125,255,0,0")]
        public Color DisplayCHColor
        {
            // The colours and fonts below are read on every repaint and are not cached anywhere
            // else.
            get { return this.mDisplayCHColor; }
            set { this.mDisplayCHColor = value; }
        }

        /// <summary>
        /// 顯示頻道實際值使用的邊界顏色
        /// </summary>
        [Category("Channels Setting"), Description("顯示頻道實際值使用的邊界顏色")]
        [DefaultValue(typeof(Color), "255,255,255")]
        public Color DisplayCHBorderColor
        {
            get { return this.mDisplayCHBorderColor; }
            set { this.mDisplayCHBorderColor = value; }
        }

        /// <summary>
        /// 顯示頻道實際值使用的字型
        /// </summary>
        [Category("Channels Setting"),Description("顯示頻道實際值使用的字型")]
        [DefaultValue(typeof(FontFamily), "Arial Black")]
        public FontFamily DisplayCHFontFamily
        {
            get { return this.mDisplayCHFontFamily; }
            set { this.mDisplayCHFontFamily = value; }
        }

        /// <summary>
        /// Hidden from the designer and read-only. The value comes from the DivisionMode setter's
        /// per-layout switch.
        /// </summary>
        [Browsable(false)]
        public float DisplayCHFontSize
        {
            get { return this.mfDisplayCHFontSize; }
        }
        
        /// <summary>
        /// 設定或取得頻道右下角是否於Play 時顯示記錄時間
        /// </summary>
        [Category("Channels Setting"), Description("設定或取得頻道右下角是否於Play 時顯示記錄時間")]
        [DefaultValue(typeof(bool), "true")]
        public bool DisplayRecordTime
        {
            // When false, or when the channel's ImageRecordTime is empty, Paint skips the time
            // text.
            get { return this.mDisplayRecordTime; }
            set { this.mDisplayRecordTime = value; }
        }

        /// <summary>
        /// 設定或取得頻道右下角是否於Play 時日期格式
        /// </summary>
        [Category("Channels Setting"), Description("設定或取得頻道右下角是否於Play 時日期格式")]
        [DefaultValue(typeof(bool), "true")]
        public Int16 DisplayRecordData
        {
            // Checked against zero only: 0 means month-first, and any other Int16 means day-first.
            get { return this.mDisplayRecordData; }
            set { this.mDisplayRecordData = value; }
        }
        
        /// <summary>
        /// 顯示頻道記錄時間使用的填充顏色
        /// </summary>
        [Category("Channels Setting"), Description("顯示頻道記錄時間使用的填充顏色")]
        [DefaultValue(typeof(Color), "125,255,0,0")]
        public Color DisplayRTColor
        {
            get { return this.mDisplayRTColor; }
            set { this.mDisplayRTColor = value; }
        }

        /// <summary>
        /// 顯示頻道記錄時間使用的邊界顏色
        /// </summary>
        [Category("Channels Setting"), Description("顯示頻道記錄時間使用的邊界顏色")]
        [DefaultValue(typeof(Color), "255,255,255")]
        public Color DisplayRTBorderColor
        {
            get { return this.mDisplayRTBorderColor; }
            set { this.mDisplayRTBorderColor = value; }
        }

        /// <summary>
        /// 顯示頻道記錄時間使用的字型
        /// </summary>
        [Category("Channels Setting"), Description("顯示頻道實際值使用的字型")]
        [DefaultValue(typeof(FontFamily), "Arial Black")]
        public FontFamily DisplayRTFontFamily
        {
            get { return this.mDisplayRTFontFamily; }
            set { this.mDisplayRTFontFamily = value; }
        }

        /// <summary>
        /// Read-only. Set together with DisplayCHFontSize by the DivisionMode setter.
        /// </summary>
        [Browsable(false)]
        public float DisplayRTFontSize
        {
            get { return this.mfDisplayRTFontSize; }
        }

        /// <summary>
        /// 設定 Monitor 的MachineCode,用以判斷不同的device
        /// </summary>
        [Category("Monitor Setting"), Description("設定 Monitor 的MachineCode,用以判斷不同的device")]
        [DefaultValue(MCODE_3016)]
        public string TargetMachineCode
        {
            // No validation is done. A code that matches none of the constants makes
            // GetIJpeg_HeaderInstance return null, and frames for that monitor are then skipped.
            get { return this.strMachineCode; }
            set { this.strMachineCode = value; }
        }

        /// <summary>
        /// 是否支援多執行緒模式執行顯示,必須device能夠支援指定channel no 取圖
        /// </summary>
        [Category("Monitor Setting"), Description("是否支援多執行緒模式執行顯示,必須device能夠支援指定channel no 取圖")]
        [DefaultValue(true)]
        public bool SupportMultiPlay
        {
            get { return mbSupportMultiPlay; }
            set 
            {
                // Turning support off forces UseMultiPlay off through its own setter. Turning
                // support on leaves UseMultiPlay as it was.
                mbSupportMultiPlay = value;
                if (!mbSupportMultiPlay)
                    this.UseMultiPlay = false;
            }
        }

        /// <summary>
        /// 是否使用多執行緒模式執行顯示,SupportMultiPlay必須為true,才可設定此屬性為true
        /// </summary>
        [Category("Monitor Setting"), Description("是否使用多執行緒模式執行顯示,SupportMultiPlay必須為true,才可設定此屬性為true")]
        [DefaultValue(true)]
        public bool UseMultiPlay
        {
            get { return mbUseMultiPlay; }
            set 
            {
                // Only enabling is checked; disabling always works. Channel.Run, Pause, Stop and
                // Close read UseMultiPlay when they are called, so changing it while cells run
                // leaves their existing threads as they are.
                if (value && !mbSupportMultiPlay)
                    throw new InvalidOperationException("No Support MultiPlay");

                mbUseMultiPlay = value; 
            }
        }
        #endregion

        #region 定義元件專門的 Method (Database Binding)
        /// <summary>
        /// 設定或取得螢幕(Monitor)的分割模式
        /// </summary>
        [Category("Monitor Setting"), Description("設定或取得螢幕(Monitor)的分割模式")]
        [DefaultValue(typeof(DivisionMode),"Division16")]
        public DivisionMode DivisionMode
        {
            get { return mDivisionMode; }
            set 
            {
                // The new mode is stored before AllClose and SetDivision, and SetDivision reads it
                // to decide the cell count.
                mDivisionMode = value;

                // Closing first ends streams and threads of the old cells, because SetDivision
                // throws those Channel objects away.
                this.AllClose();
                // Rebuilds the grid for the new mode at the current control size.
                SetDivision(mDivisionMode);

                //調整比率
                switch (mDivisionMode)
                {
                    // The denser the grid, the smaller the overlay text: one cell uses 22, four
                    // cells 18, nine 16 and sixteen 14.
                    case DivisionMode.Division1:
                        this.mfDisplayCHFontSize = 22;
                        this.mfDisplayRTFontSize = 22;
                        break;
                    case DivisionMode.Division4:
                        this.mfDisplayCHFontSize = 18;
                        this.mfDisplayRTFontSize = 18;
                        break;
                    case DivisionMode.Division9:
                        this.mfDisplayCHFontSize = 16;
                        this.mfDisplayRTFontSize = 16;
                        break;
                    case DivisionMode.Division16:
                        this.mfDisplayCHFontSize = 14;
                        this.mfDisplayRTFontSize = 14;
                        break;
                    case DivisionMode.Division6:
                        this.mfDisplayCHFontSize = 16;
                        this.mfDisplayRTFontSize = 16;
                        break;
                    case DivisionMode.Division8:
                        this.mfDisplayCHFontSize = 16;
                        this.mfDisplayRTFontSize = 16;
                        break;
                    case DivisionMode.Division10:
                        this.mfDisplayCHFontSize = 14;
                        this.mfDisplayRTFontSize = 14;
                        break;
                    case DivisionMode.Division13:
                        this.mfDisplayCHFontSize = 14;
                        this.mfDisplayRTFontSize = 14;
                        break;
                    // A mode not listed keeps whatever font sizes were set before.
                    default:
                        break;
                }
            }
        }

        [Browsable(false)]
        public WebProxy WebProxy
        {
            // Read at the moment each request is built. A change affects only requests created
            // afterwards.
            get { return this.m_WebProxy; }
            set { this.m_WebProxy = value; }
        }

        [Browsable(false)]
        public Uri SequencePlayUri
        {
            // Written by Channel.Run in non-multi mode. The batch loop reads it on every pass, so
            // the last channel started decides the source.
            get { return uriSequencePlayUri; }
            set { this.uriSequencePlayUri=value; }
        }

        public int SequencePlayTimeOut
        {
            // Milliseconds, used by sequence requests, GetImages and DisplayImageOnce.
            get { return miSequencePlayTimeOut; }
            set { miSequencePlayTimeOut=value; }
        }

        /// <summary>
        /// 取得或設定上次取得工作狀態
        /// </summary>
        [Browsable(false)]
        public ImgWorkStatus MonitorWorkState
        {
            // The "last state" properties are public so that a host can reset a baseline. The next
            // frame is then compared against the value set here.
            get { return this.mImgWorkState; }
            set { this.mImgWorkState = value; }
        }

        /// <summary>
        /// 取得或設定上次取得錄影工作狀態
        /// </summary>
        [Browsable(false)]
        public ImgRecordState MonitorRecWorkState
        {
            get { return this.mImgRecWorkState; }
            set { this.mImgRecWorkState = value; }
        }

        /// <summary>
        /// 取得或設定上次取得感應偵測工作狀態
        /// </summary>
        [Browsable(false)]
        public ImgSensorAlarmState MonitorSensorAlarmWorkState
        {
            get { return this.mImgSensorAlarmState; }
            set { this.mImgSensorAlarmState = value; }
        }

        /// <summary>
        /// 取得或設定上次取得移動偵測工作狀態
        /// </summary>
        [Browsable(false)]
        public ImgMotionAlarmState MonitorMotionAlarmWorkState
        {
            get { return this.mImgMotionAlarmState; }
            set { this.mImgMotionAlarmState = value; }
        }

        /// <summary>
        /// 取得或設定上次取得硬碟滿工作狀態
        /// </summary>
        [Browsable(false)]
        public ImgDiskFullState MonitorDiskFullWorkState
        {
            get { return this.mImgDiskFullState; }
            set { this.mImgDiskFullState = value; }
        }

        /// <summary>
        /// 取得或設定上次取得硬碟錯誤工作狀態
        /// </summary>
        [Browsable(false)]
        public ImgDiskErrorState MonitorDiskErrorWorkState
        {
            get { return this.mImgDiskErrorState; }
            set { this.mImgDiskErrorState = value; }
        }
        /// <summary>
        /// 取得或設定上次取得訊號遺失工作狀態
        /// </summary>
        public Byte MonitorVlossWorkState
        {
            // Not hidden from the designer, unlike its siblings. Its initial value is 0xff from
            // the constructor.
            get { return this.mImgVlossState; }
            set { this.mImgVlossState = value; }
        }

        /// <summary>
        /// 取得或設定Play 時的播放速度
        /// </summary>
        [Browsable(false)]
        public short MonitorPlayRate
        {
            // The play rate of the last reported change. Frames compare their header rate with it
            // before raising PlayRateChanged.
            get { return this.mImgPlayRate; }
            set { this.mImgPlayRate = value; }
        }

        /// <summary>
        /// 監視器內頻道(Channel)的集合
        /// </summary>
        [Browsable(false)]
        public ChannelsCollection Channels
        {
            // Returns the live collection object. After a layout change it is a different
            // instance, so callers should read the property again.
            get { return this.mChannels; }
        }

        #region "Sequence Play Function implements"
        /// <summary>
        /// Only Channel.Run, Pause, Stop and Close call this, and only in non-multi mode. Run
        /// starts the shared worker; any other state stops it once no cell remains in Run.
        /// </summary>
        private void SequencePlayTrigger(ChannelStatus newChState) 
        {
            try
            {
                if (newChState == ChannelStatus.Run)
                {
                    // A second Run while the worker is alive does nothing here. The worker's loop
                    // already visits every running cell.
                    if (this.tSequencePlay == null || !this.tSequencePlay.IsAlive)
                    {
                        this.tSequencePlay = new Thread(SequencePlayThread);
                        this.tSequencePlay.IsBackground = true;
                        this.tSequencePlay.Name = "SequencePlayThread";
                        // Background thread: it does not keep the process alive. Below-normal
                        // priority leaves the UI thread ahead of it.
                        this.tSequencePlay.Priority = ThreadPriority.BelowNormal;
                        this.tSequencePlay.Start();
                    }
                }
                else
                {
                    // Example: cells 1 and 2 run and cell 1 pauses. RunStateCount is 1, so the
                    // worker keeps serving cell 2.
                    if (this.Channels.RunStateCount == 0 && this.tSequencePlay != null && this.tSequencePlay.IsAlive)
                    {
                        // Interrupt makes the worker's next blocking call throw
                        // ThreadInterruptedException, which both loops use as their exit.
                        this.tSequencePlay.Interrupt();
                        // Waits at most one second. This runs on the caller's thread, often the UI
                        // thread, so a slow request can hold it that long.
                        this.tSequencePlay.Join(1000);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are reported to the debugger and otherwise ignored, so the channel's
                // state change still counts.
                System.Diagnostics.Debug.Assert(false, ex.Message);
            }
        }

        /// <summary>
        /// The first branch polls the running cells one by one over DVRNetRequest. The second
        /// branch, used when the device lacks multi-play support, fetches all cells at once through
        /// IDVRImages from SequencePlayUri.
        /// </summary>
        private void SequencePlayThread() 
        {
            if (mbSupportMultiPlay)
            {
                // The first branch loops until an interrupt arrives, or until UseMultiPlay turns
                // true after a frame is shown.
                bool bKeepRunning = true;
                // Kept outside the loop so that the interrupt handler can abort the request in
                // flight.
                DVRNetRequest dvrReq = null;
                int iChannelNo = 1;

                // Receives each frame from WaitRequest and becomes the source of the bitmap built
                // from it.
                System.IO.MemoryStream memStream = null;
                while (bKeepRunning)
                {
                    try
                    {
                        // iChannelNo is 1-based because the collection indexer is 1-based. An
                        // index outside 1..Count returns null, and the general catch then swallows
                        // the resulting exception.
                        Channel currCh = this.Channels[iChannelNo];

                        //if no run, escape get image code
                        if (currCh.Uri == null || currCh.ChannelState != ChannelStatus.Run)
                        {
                            // Idle cells are skipped with the same wrap-around: after the last
                            // cell the index returns to 1.
                            if (iChannelNo == this.Channels.Count)
                                iChannelNo = 1;
                            else
                                iChannelNo++;

                            // A short sleep per idle cell keeps a grid with nothing running from
                            // spinning. Sixteen idle cells cost about 80 ms per round.
                            Thread.Sleep(5);
                            continue;
                        }

                        //perform get image
                        Uri currUri = currCh.Uri;
                        // A new request object is built for every frame and kept in dvrReq for the
                        // interrupt handler.
                        dvrReq = new DVRNetRequest(currUri.Host, currUri.Port, this.m_WebProxy);
                        // Each fetch waits up to SequencePlayTimeOut, so one unreachable cell can
                        // delay the round by that long.
                        dvrReq.Timeout = this.SequencePlayTimeOut;
                        dvrReq.AbsolutePath = currUri.AbsolutePath;
                        // Declares the response type to the request layer.
                        dvrReq.SpecifiedRespType = "image/jpeg";
                        // Blocks until the frame arrives or fails. An empty or blank string means
                        // success, and the image bytes come back in memStream.
                        string errString = dvrReq.WaitRequest(currUri.AbsolutePath, currUri.Query, out memStream);
                        
                        //process connect and read image status
                        if (errString.Trim() != "")
                        {
                            // The failure is reported for this cell. After the 200 ms pause the
                            // index advances at the end of the try, so the next cell gets its
                            // turn.
                            OnConnectFail(currCh, errString);
                            Thread.Sleep(200);
                        }
                        else if (memStream != null)
                        {
                            // Declared here because the GifIsPic and header paths join again
                            // before the bitmap is built.
                            System.Drawing.Bitmap bmp = null;

                            //perform ijpeg data
                            IJpeg_Header ijh = GetIJpeg_HeaderInstance(this.TargetMachineCode);

                            // With no parser for the current code, the loop continues without
                            // advancing, so the same cell is tried again on the next pass.
                            if (ijh == null)
                                continue;

                            // A refused frame moves on to the next channel like a shown one, so
                            // one channel sending bad frames does not hold the others.
                            if (!ijh.SetData(memStream))
                            {
                                iChannelNo = (iChannelNo == this.Channels.Count) ? 1 : iChannelNo + 1;
                                continue;
                            }

                            // When the header says GifIsPic, the whole state section is skipped.
                            // No state events fire, the alarm flags stay as they are, and the
                            // stream goes straight to the bitmap.
                            if (!ijh.GifIsPic)
                            {

                                // Each "old" value is the monitor-wide state last stored by an
                                // event raiser, not a per-channel value. With several channels
                                // sharing these fields, one channel can see a change that another
                                // channel caused.
                                ImgWorkStatus oldImgWorkState = this.MonitorWorkState, newImgWorkState = ImgWorkStatus.None;
                                // Each "new" value starts at its quiet default and changes only
                                // when the header reports the matching condition.
                                ImgRecordState oldImgRecWorkState = this.MonitorRecWorkState, newImgRecWorkState = ImgRecordState.NoRecord;
                                ImgSensorAlarmState oldImgSensorAlarmState = this.MonitorSensorAlarmWorkState, newImgSensorAlarmState = ImgSensorAlarmState.NoSensorAlarm;
                                ImgMotionAlarmState oldImgMotionAlarmState = this.MonitorMotionAlarmWorkState, newImgMotionAlarmState = ImgMotionAlarmState.NoMotion;
                                ImgDiskFullState oldImgDiskFullState = this.MonitorDiskFullWorkState, newImgDiskFullState = ImgDiskFullState.NoDiskFull;
                                ImgDiskErrorState oldImgDiskErrorState = this.MonitorDiskErrorWorkState, newImgDiskErrorState = ImgDiskErrorState.NoDiskError;
                                // The new vloss value starts at 0x00 and is read from the raw
                                // bytes only on the MCODE_3024 path.
                                Byte oldImgVlossState = this.MonitorVlossWorkState, newImgVlossState = 0x00;

                                // Paused takes precedence over Playing. A header with neither flag
                                // counts as Live.
                                if (ijh.Paused)
                                    newImgWorkState = ImgWorkStatus.Pause;
                                else if (ijh.Playing)
                                    newImgWorkState = ImgWorkStatus.Play;
                                else
                                    newImgWorkState = ImgWorkStatus.Live;

                                // Recording, sensor, motion and disk-full each map one header flag
                                // onto the "active" enum member.
                                if (ijh.Recording)
                                    newImgRecWorkState = ImgRecordState.Recording;

                                if (ijh.SensorAlarm)
                                    newImgSensorAlarmState = ImgSensorAlarmState.SensorAlarming;

                                if (ijh.MotionAlarm)
                                    newImgMotionAlarmState = ImgMotionAlarmState.Motioning;

                                if (ijh.IsDiskFull)
                                    newImgDiskFullState = ImgDiskFullState.DiskFulled;

                                // IsDiskError values 0 through 7 map one to one onto the enum
                                // members in this order. Any other value keeps the NoDiskError
                                // default.
                                if (ijh.IsDiskError == 0)
                                    newImgDiskErrorState = ImgDiskErrorState.NoDiskError;
                                else if (ijh.IsDiskError == 1)
                                    newImgDiskErrorState = ImgDiskErrorState.DiskError1;
                                else if (ijh.IsDiskError == 2)
                                    newImgDiskErrorState = ImgDiskErrorState.DiskError2;
                                else if (ijh.IsDiskError == 3)
                                    newImgDiskErrorState = ImgDiskErrorState.DiskError12;
                                else if (ijh.IsDiskError == 4)
                                    newImgDiskErrorState = ImgDiskErrorState.DiskError3;
                                else if (ijh.IsDiskError == 5)
                                    newImgDiskErrorState = ImgDiskErrorState.DiskError13;
                                else if (ijh.IsDiskError == 6)
                                    newImgDiskErrorState = ImgDiskErrorState.DiskError23;
                                else if (ijh.IsDiskError == 7)
                                    newImgDiskErrorState = ImgDiskErrorState.DiskError123;

                                // For MCODE_3024 one alarm bit sets or clears the buzzer flag of
                                // all 16 slots. For other codes only the slot of this channel,
                                // iChannelNo - 1, is touched.
                                if (newImgSensorAlarmState == ImgSensorAlarmState.SensorAlarming)
                                {
                                    if (this.TargetMachineCode == MCODE_3024)
                                    {
                                      this.setAllChannelsAlarmSoundSensor(true);
                                    }
                                    else
                                    {
                                        // Only this cell's slot changes. For cell 5 that is index
                                        // 4 of the 16-entry array.
                                        this.mImgChannelsSensorAlarmState[iChannelNo - 1] = true;
                                    }
                                }
                                else
                                {
                                    if (this.TargetMachineCode == MCODE_3024)
                                    {
                                        this.setAllChannelsAlarmSoundSensor(false);
                                    }
                                    else
                                    {
                                        // Clearing on a quiet frame makes the flag follow the
                                        // latest frame, so the sound stops within a tick or so of
                                        // the alarm ending.
                                        this.mImgChannelsSensorAlarmState[iChannelNo - 1] = false;
                                    }
                                }

                                if (newImgMotionAlarmState == ImgMotionAlarmState.Motioning)
                                {
                                    if (this.TargetMachineCode == MCODE_3024)
                                    {
                                        this.setAllChannelsAlarmSoundMotion(true);
                                    }
                                    else
                                    {
                                        // The motion flags follow the same rule as the sensor
                                        // flags: all slots for MCODE_3024, otherwise only this
                                        // cell's slot.
                                        this.mImgChannelsMotionAlarmState[iChannelNo - 1] = true;
                                    }
                                }
                                else
                                {
                                    if (this.TargetMachineCode == MCODE_3024)
                                    {
                                        this.setAllChannelsAlarmSoundMotion(false);
                                    }
                                    else
                                    {
                                        this.mImgChannelsMotionAlarmState[iChannelNo - 1] = false;
                                    }
                                }

                                // Disk-full and disk-error events fire only for the three codes
                                // handled by JpegHeader3016. Other codes decode the flags but
                                // never report them.
                                if (this.TargetMachineCode == MCODE_3016 || this.TargetMachineCode == MCODE_3009 || this.TargetMachineCode == MCODE_3004)
                                {
                                    if (newImgDiskFullState != oldImgDiskFullState)
                                        OnWorkStateDiskFullChanged(oldImgDiskFullState, newImgDiskFullState);
                                    if (newImgDiskErrorState != oldImgDiskErrorState)
                                        OnWorkStateDiskErrorChanged(oldImgDiskErrorState, newImgDiskErrorState);
                                }

                                // For MCODE_3024 the vloss, sensor and motion events are raised
                                // here against the monitor-wide baselines. Other codes get sensor
                                // and motion notices through the per-channel notify path below.
                                if (this.TargetMachineCode == MCODE_3024)
                                {
                                    // ToArray copies the whole frame to read one byte. A stream
                                    // shorter than 41 bytes throws here, and the general catch
                                    // then retries the same cell without advancing.
                                    byte[] mSrc = memStream.ToArray();

                                    // Offset 40 of the raw stream is taken as the vloss byte for
                                    // this code.
                                    newImgVlossState = mSrc[40];

                                    // The vloss event comes first, then sensor, then motion. Each
                                    // raiser updates its baseline only when it has subscribers.
                                    if (newImgVlossState != oldImgVlossState)
                                        OnWorkStateVlossChanged(currCh, oldImgVlossState, newImgVlossState);
                                    if (newImgSensorAlarmState != oldImgSensorAlarmState)
                                        OnWorkStateSensorAlarmChanged(currCh, oldImgSensorAlarmState, newImgSensorAlarmState, newImgWorkState);
                                    if (newImgMotionAlarmState != oldImgMotionAlarmState)
                                        OnWorkStateMotionAlarmChanged(currCh, oldImgMotionAlarmState, newImgMotionAlarmState, newImgWorkState);
                                }

                                // MCODE_3024 sends the "1" notice against the monitor-wide motion
                                // state that the raiser above may just have updated.
                                if (newImgMotionAlarmState != oldImgMotionAlarmState && this.TargetMachineCode == MCODE_3024)
                                    OnWorkStateNotifyIconMotionAlarmChanged(currCh, oldImgMotionAlarmState, newImgMotionAlarmState, "1");
                                // Other codes compare with the channel's own last motion state.
                                // Example: cell 2 reports motion and cell 3 does not, so each cell
                                // sends one "2" notice when its own state flips, however the
                                // shared field moves.
                                if(newImgMotionAlarmState != currCh.lastMotionState && this.TargetMachineCode != MCODE_3024)
                                {
                                    // The channel baseline is updated before the notice, so it
                                    // changes even when no one listens.
                                    currCh.lastMotionState = newImgMotionAlarmState;
                                    OnWorkStateNotifyIconMotionAlarmChanged(currCh, oldImgMotionAlarmState, newImgMotionAlarmState, "2");
                                }

                                // The sensor notices follow the same split as motion: "1" against
                                // the shared state for MCODE_3024, "2" against the channel's
                                // lastSensorState otherwise.
                                if (newImgSensorAlarmState != oldImgSensorAlarmState && this.TargetMachineCode == MCODE_3024)
                                    OnWorkStateNotifyIconSensorAlarmChanged(currCh, oldImgSensorAlarmState, newImgSensorAlarmState, "1");
                                // The per-channel baseline keeps one cell's sensor changes apart
                                // from the others'.
                                if(newImgSensorAlarmState != currCh.lastSensorState && this.TargetMachineCode != MCODE_3024)
                                {
                                    currCh.lastSensorState = newImgSensorAlarmState;
                                    OnWorkStateNotifyIconSensorAlarmChanged(currCh, oldImgSensorAlarmState, newImgSensorAlarmState, "2");
                                }

                                // The record change is raised before the plain work-state change.
                                // Both compare against shared fields, which OnWorkStateRecChanged
                                // may already have moved.
                                if (newImgRecWorkState != oldImgRecWorkState)
                                    OnWorkStateRecChanged(currCh, oldImgRecWorkState, newImgRecWorkState, newImgWorkState);

                                // Compared after OnWorkStateRecChanged may have stored
                                // newImgWorkState. When both differ and both have subscribers,
                                // this second event does not fire.
                                if (newImgWorkState != oldImgWorkState)
                                    OnWorkStateChanged(currCh, oldImgWorkState, newImgWorkState);

                                // End markers are reported before the validity check, so an EOF or
                                // TOP frame is announced even if it is then rejected.
                                if (ijh.Status == ImageStatus.EOF)
                                    OnToEndHappened(currCh, "EOF");
                                else if (ijh.Status == ImageStatus.TOP)
                                    OnToEndHappened(currCh, "TOP");

                                //process read image status
                                if (ijh.Status == ImageStatus.None || ijh.Status == ImageStatus.Bad
                                    || ijh.Length != memStream.Length)
                                {
                                    // A frame whose status is None or Bad, or whose header length
                                    // differs from the bytes received, is dropped and the loop
                                    // moves on. Example: the header declares 20000 bytes but 19500
                                    // arrived, so nothing is drawn and no play-rate event fires.
                                    iChannelNo = (iChannelNo == this.Channels.Count) ? 1 : iChannelNo + 1;
                                    continue;
                                }

                                // Play rate is checked only for frames that passed validation, so
                                // a bad frame never moves the stored rate.
                                short oldPlayRate = this.MonitorPlayRate, newPlayRate = ijh.PlayRate;
                                if (oldPlayRate != newPlayRate)
                                    OnPlayRateChanged(currCh, oldPlayRate, newPlayRate, newImgWorkState);

                                try
                                {
                                    // The alarm and motion icons are drawn only for live frames.
                                    // In play or pause they are forced off, even when the header
                                    // flags are set.
                                    if (newImgWorkState == ImgWorkStatus.Live)
                                    {
                                        currCh.ImageAlarmEnable = ijh.SensorAlarm;
                                        currCh.ImageMotionEnable = ijh.MotionAlarm;
                                    }
                                    else
                                    {
                                        currCh.ImageAlarmEnable = false;
                                        currCh.ImageMotionEnable = false;
                                    }

                                    currCh.ImageRecordTime = "";
                                    // DateAndTime is formatted month-first when DisplayRecordData
                                    // is 0 and day-first otherwise. Paint then draws this string.
                                    if (this.DisplayRecordData == 0)
                                    {
                                        currCh.ImageRecordTime = ijh.DateAndTime.ToString("MM/dd/yyyy HH:mm:ss");
                                    }
                                    else
                                    {
                                        currCh.ImageRecordTime = ijh.DateAndTime.ToString("dd/MM/yyyy HH:mm:ss");
                                    }
                                }
                                catch
                                {
                                    // Used when reading or formatting DateAndTime throws, so Paint
                                    // still has text to draw.
                                    currCh.ImageRecordTime = "0000/00/00 00:00:00";
                                }
                                // The header bytes are kept on the channel for callers that read
                                // JPEGHeader.
                                currCh.JPEGHeader = ijh.JPEGHeader;
                            }

                            // The bitmap is built from the whole stream for every frame that
                            // reaches here, including GifIsPic frames. The stream stays open,
                            // because GDI+ reads it for as long as the bitmap is drawn.
                            bmp = new System.Drawing.Bitmap(memStream);

                            //update image onto monitor's screen
                            if (currCh.ChannelState == ChannelStatus.Run)
                            {
                                // The state is checked again because the cell may have stopped
                                // while the frame was fetched. A frame for a stopped cell is built
                                // but not handed over.
                                try
                                {
                                    // Handing the image to the screen can throw
                                    // InvalidOperationException. The code then sleeps 300 ms
                                    // and skips the frame without counting it.
                                    currCh.ShowFrame(bmp);
                                }
                                catch (InvalidOperationException)
                                {
                                    // On this failure the index is not advanced, so the same cell
                                    // is fetched again after the pause.
                                    Thread.Sleep(300);
                                    continue;
                                }
                                // Counts only frames that were queued for a screen, which gives
                                // GetPicCount its frames-per-interval figure.
                                this.AddPicCount();
                            }

                            // If UseMultiPlay becomes true while this thread runs, the loop ends
                            // after the next frame handed over, because channels then run their
                            // own threads.
                            if (this.UseMultiPlay)
                                bKeepRunning = false;
                        }

                        // Round-robin advance. With 4 cells the order is 1, 2, 3, 4, 1, and so on.
                        if (iChannelNo == this.Channels.Count)
                            iChannelNo = 1;
                        else
                            iChannelNo++;

                        // With a one-cell grid each frame is followed by 23 ms of sleep, which
                        // holds the rate below about 43 frames per second plus request time.
                        if (currCh.GetParent().Channels.Count == 1)
                            Thread.Sleep(23);
                    }//end of try
                    catch (ThreadInterruptedException)
                    {
                        try
                        {
                            // Aborting the request in flight lets the thread end without waiting
                            // for the request timeout. Errors from the abort are ignored.
                            if (dvrReq != null)
                                dvrReq.AbortRequest();
                        }
                        catch { }
                        // This is the only exit from the polling loop apart from the UseMultiPlay
                        // check above.
                        bKeepRunning = false;
                    }
                    catch (Exception ex)
                    {
                        // Any other failure is reported to the debugger and the loop continues at
                        // once without advancing, so the same cell is retried.
                        System.Diagnostics.Debug.Assert(false, ex.Message);
                        continue;
                    }
                }
            }
            else//Device not support multi play
            {
                // The batch reader depends on the machine code. Only MCODE_3014 yields one.
                IDVRImages dvrImg = GetIDVRImagesInstance(this.TargetMachineCode);
                // Filled by each GetImages call with one item per returned image, keyed by
                // RealChannelID.
                SequenceImageData[] sis = null;
                string s = null;
                bool bKeepRunning = true;
                // Holds the real channel number of the batch item being matched against the cells.
                int iSP = 0;

                // This loop has no per-pass sleep. Its pace comes from GetImages and its timeout.
                while (bKeepRunning)
                {
                    try
                    {
                        bool bSucc = false;
                        //設定讀取Channel數量
                        GetChannelsCountOfMode(this.mDivisionMode);

                        //開始讀取
                        bSucc = dvrImg.GetImages(this.SequencePlayUri, this.SequencePlayTimeOut, out sis, out s, m_WebProxy);

                        //處理回傳訊息
                        if (bSucc)
                        {
                            // Each returned image is matched against every cell, so two running
                            // cells with the same RealChannelID both show it.
                            for (int i = 0; i < sis.Length; i++)
                            {
                                iSP = sis[i].RealChannelID;
                                foreach (Channel currCh in this.Channels)
                                {
                                    // Only running cells take the image. A paused cell in this
                                    // mode keeps its last frame.
                                    if (currCh.RealChannelID == iSP
                                        && currCh.ChannelState == ChannelStatus.Run)
                                    {
                                        //1.工作狀態
                                        if (sis[i].ImageWorkState != ImgWorkStatus.None)
                                        {
                                            // A work state of None means the item carries no
                                            // state, so none of the state events fire for it.
                                            ImgWorkStatus oldImgWorkState = this.MonitorWorkState, newImgWorkState = sis[i].ImageWorkState;
                                            ImgRecordState oldImgRecWorkState = this.MonitorRecWorkState, newImgRecWorkState = sis[i].ImageRecordState;
                                            ImgMotionAlarmState oldImgMotionAlarmState = this.MonitorMotionAlarmWorkState, newImgMotionAlarmState = sis[i].ImageMotionAlarmState;
                                            ImgSensorAlarmState oldImgSensorAlarmState = this.MonitorSensorAlarmWorkState, newImgSensorAlarmState = sis[i].ImageSensorAlarmState;
                                            // The vloss baseline is compared with the byte that
                                            // the batch item carries.
                                            Byte oldImgVlossState = this.MonitorVlossWorkState, newImgVlossState = 0x00;

                                            newImgVlossState = sis[i].ImageVlossState;

                                            // In the batch path one item sets or clears the alarm
                                            // flags of all 16 cells regardless of machine code, so
                                            // the last item in the batch decides the sound.
                                            if (newImgSensorAlarmState == ImgSensorAlarmState.SensorAlarming)
                                            {
                                                this.setAllChannelsAlarmSoundSensor(true);
                                            }
                                            else
                                            {
                                                this.setAllChannelsAlarmSoundSensor(false);
                                            }

                                            if (newImgMotionAlarmState == ImgMotionAlarmState.Motioning)
                                            {
                                                this.setAllChannelsAlarmSoundMotion(true);
                                            }
                                            else
                                            {
                                                this.setAllChannelsAlarmSoundMotion(false);
                                            }

                                            // The event order matches the MCODE_3024 path of the
                                            // polling loop: vloss, sensor, motion, record, work
                                            // state, then notices.
                                            if (newImgVlossState != oldImgVlossState)
                                                OnWorkStateVlossChanged(currCh, oldImgVlossState, newImgVlossState);
                                            if (newImgSensorAlarmState != oldImgSensorAlarmState)
                                                OnWorkStateSensorAlarmChanged(currCh, oldImgSensorAlarmState, newImgSensorAlarmState, newImgWorkState);
                                            if (newImgMotionAlarmState != oldImgMotionAlarmState)
                                                OnWorkStateMotionAlarmChanged(currCh, oldImgMotionAlarmState, newImgMotionAlarmState, newImgWorkState);

                                            // Record and work-state changes use the item's work
                                            // state, passed along as NewWorkState.
                                            if (newImgRecWorkState != oldImgRecWorkState)
                                                OnWorkStateRecChanged(currCh, oldImgRecWorkState, newImgRecWorkState, newImgWorkState);

                                            if (newImgWorkState != oldImgWorkState)
                                                OnWorkStateChanged(currCh, oldImgWorkState, newImgWorkState);

                                            // The batch path always uses the "1" notices against
                                            // the monitor-wide state; it keeps no per-channel
                                            // baseline.
                                            if (newImgMotionAlarmState != oldImgMotionAlarmState)
                                                OnWorkStateNotifyIconMotionAlarmChanged(currCh, oldImgMotionAlarmState, newImgMotionAlarmState, "1");

                                            if (newImgSensorAlarmState != oldImgSensorAlarmState)
                                                OnWorkStateNotifyIconSensorAlarmChanged(currCh, oldImgSensorAlarmState, newImgSensorAlarmState, "1");
                                        }

                                        //2.影像狀態
                                        if (sis[i].ImageState != ImageStatus.Invalid)
                                        {
                                            // Invalid means the item has no image status.
                                            // Otherwise end markers are raised before the None or
                                            // Bad check drops the item.
                                            if (sis[i].ImageState == ImageStatus.EOF)
                                                OnToEndHappened(currCh, "EOF");
                                            else if (sis[i].ImageState == ImageStatus.TOP)
                                                OnToEndHappened(currCh, "TOP");

                                            // This continue leaves the current cell and goes on to
                                            // the next cell in the foreach, not to the next batch
                                            // item.
                                            if (sis[i].ImageState == ImageStatus.None ||
                                                sis[i].ImageState == ImageStatus.Bad)
                                                continue;
                                        }

                                        //3.播放速率
                                        if (sis[i].ImageWorkState != ImgWorkStatus.None && sis[i].currentPlayRate != 0)
                                        {
                                            // The rate is checked only when the item has a work
                                            // state and a nonzero rate, so items that carry no
                                            // rate never reset it.
                                            short oldPlayRate = this.MonitorPlayRate, newPlayRate = sis[i].currentPlayRate;
                                            if (oldPlayRate != newPlayRate)
                                                OnPlayRateChanged(currCh, oldPlayRate, newPlayRate, sis[i].ImageWorkState);
                                        }

                                        //4.設定時間
                                        currCh.ImageRecordTime = "";
                                        // The batch item already has a formatted time string. Mode
                                        // 0 shows it unchanged.
                                        if (this.DisplayRecordData == 0)
                                        {
                                            currCh.ImageRecordTime = sis[i].ImageRecordTime;
                                        }
                                        else
                                        {
                                            // Splits on '/' and newline. For "aa/bb/cccc hh:mm:ss"
                                            // the parts are "aa", "bb" and "cccc hh:mm:ss".
                                            string[] strValue = sis[i].ImageRecordTime.Split('/', '\n');
                                            // Swaps the first two parts, so the example becomes
                                            // "bb/aa/cccc hh:mm:ss". A string with fewer than
                                            // three parts throws, and the outer catch drops the
                                            // rest of the batch.
                                            currCh.ImageRecordTime = strValue[1] + "/" + strValue[0] + "/" + strValue[2];
                                        }
                                        // The header bytes from the batch item are kept on the
                                        // channel.
                                        currCh.JPEGHeader = sis[i].JPEGHeader;
                                        // The Run state was already checked when the cell matched.
                                        // This second check covers a stop that happened during the
                                        // updates above.
                                        if (currCh.ChannelState == ChannelStatus.Run)
                                        {
                                            //畫面攔位至畫面
                                            try
                                            {
                                                // If queuing throws, the code waits 300 ms and tries
                                                // once more. A second failure leaves the batch
                                                // through the outer catch.
                                                currCh.ShowFrame(sis[i].BitmapData);
                                            }
                                            catch (InvalidOperationException)
                                            {
                                                //畫面顯示失敗,略過處理
                                                Thread.Sleep(300);
                                                //重新畫現
                                                currCh.ShowFrame(sis[i].BitmapData);
                                            }
                                            // Counted once per cell that took the image, so one
                                            // image shown in two cells counts twice.
                                            this.AddPicCount();
                                        }
                                    }
                                }
                            }
                        }
                        else
                            OnConnectFail(this.Channels[1], s);
                    }
                    catch(ThreadInterruptedException)
                    {
                        // Interrupt is the only way out of this loop. SequencePlayTrigger
                        // interrupts once no channel is running.
                        bKeepRunning = false;
                    }
                    catch (Exception ex)
                    {
                        // Any other failure, including a missing batch reader, is reported and the
                        // loop runs again at once.
                        System.Diagnostics.Debug.Assert(false, ex.Message);
                    }
                }//while
            }//if MultiPlay
        }
        #endregion
        #endregion

        #region 定義元件專門的 Public Method

        /// <summary>
        /// 顯示特定影像串流的一個影格
        /// </summary>
        /// <param name="strUri"></param>
        public bool DisplayImageOnce(string strUri)
        {
            //傳入uri與channel編號
            if (mbSupportMultiPlay)
                throw new InvalidOperationException();

            // A one-shot version of the batch branch for devices without multi-play support. It
            // throws InvalidOperationException when SupportMultiPlay is true.
            bool bSucc = false;
            // Null for codes other than MCODE_3014. The call to GetImages then throws, and the
            // catch returns false.
            IDVRImages dvrImg = GetIDVRImagesInstance(this.TargetMachineCode);
            SequenceImageData[] sis = null;
            string s = ""; 
            int iSP = 0;

            try
            {
                //設定Uri
                Uri ResRequestUri = new Uri(strUri);
                // GetImages reports success here and failure text through s. This method does not
                // raise ConnectFail with that text.
                bool bSuccess = false;
                //設定讀取Channel數量
                GetChannelsCountOfMode(this.mDivisionMode);

                //開始讀取
                bSuccess = dvrImg.GetImages(ResRequestUri, this.SequencePlayTimeOut, out sis, out s, m_WebProxy);

                //處理回傳訊息
                if (bSuccess)
                {
                    // The result is true once GetImages succeeds, even if no cell matched any
                    // item.
                    for (int i = 0; i < sis.Length; i++)
                    {
                        iSP = sis[i].RealChannelID;
                        foreach (Channel currCh in this.Channels)
                        {
                            // Unlike the sequence loop, cells match whatever their state.
                            // ShowPendingFrame still draws only for cells in Run or Pause.
                            if (currCh.RealChannelID == iSP)
                            {
                                // Only the plain work-state event is raised here. Record, alarm
                                // and vloss changes in the items are not reported by this method.
                                if (sis[i].ImageWorkState != ImgWorkStatus.None)
                                {
                                    ImgWorkStatus oldImgWorkState = this.MonitorWorkState, newImgWorkState = sis[i].ImageWorkState;
                                    if (newImgWorkState != oldImgWorkState)
                                        OnWorkStateChanged(currCh, oldImgWorkState, newImgWorkState);
                                }

                                if (sis[i].ImageState != ImageStatus.Invalid)
                                {
                                    if (sis[i].ImageState == ImageStatus.EOF)
                                        OnToEndHappened(currCh, "EOF");
                                    else if (sis[i].ImageState == ImageStatus.TOP)
                                        OnToEndHappened(currCh, "TOP");

                                    // Skips this cell for a None or Bad item. The end marker above
                                    // has already been raised.
                                    if (sis[i].ImageState == ImageStatus.None ||
                                        sis[i].ImageState == ImageStatus.Bad)
                                        continue;
                                }

                                // Same rule as the batch loop: the rate is checked only with a
                                // known work state and a nonzero rate.
                                if (sis[i].ImageWorkState != ImgWorkStatus.None && sis[i].currentPlayRate != 0)
                                {
                                    short oldPlayRate = this.MonitorPlayRate, newPlayRate = sis[i].currentPlayRate;
                                    if (oldPlayRate != newPlayRate)
                                        OnPlayRateChanged(currCh, oldPlayRate, newPlayRate, sis[i].ImageWorkState);
                                }

                                //設定時間
                                currCh.ImageRecordTime = "";
                                // Time handling matches the batch loop, including the day-month
                                // swap for nonzero DisplayRecordData.
                                if (this.DisplayRecordData == 0)
                                {
                                    currCh.ImageRecordTime = sis[i].ImageRecordTime;
                                }
                                else
                                {
                                    // A time string with fewer than three '/'-separated parts
                                    // throws here, and the method returns false.
                                    string[] strValue = sis[i].ImageRecordTime.Split('/', '\n');
                                    currCh.ImageRecordTime = strValue[1] + "/" + strValue[0] + "/" + strValue[2];
                                }

                                //處理畫面問題
                                try
                                {
                                    // Queues the frame for the UI thread. For a cell that is not
                                    // in Run or Pause the frame is dropped when the UI thread
                                    // takes it.
                                    currCh.ShowFrame(sis[i].BitmapData);
                                }
                                catch (InvalidOperationException)
                                {
                                    //畫面顯示失敗,略過處理
                                    Thread.Sleep(100);
                                    //重新畫現
                                    currCh.ShowFrame(sis[i].BitmapData);
                                }

                                // Counted for every matched cell, whether or not the frame is
                                // eventually drawn.
                                this.AddPicCount();
                            }
                        }
                    }
                    // Reached only when GetImages succeeded and the loop finished without
                    // throwing.
                    bSucc = true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Assert(false, ex.Message);
                // The 200 ms pause after a failure runs on the caller's thread, which may be the
                // UI thread.
                Thread.Sleep(200);
            }

            // False means GetImages failed or something threw. True says nothing about how many
            // cells were updated.
            return bSucc;
        }

        /// <summary>
        /// 顯示特定影像串流的一個影格,並返回該影像
        /// </summary>
        /// <param name="strUri">鏡頭的祈求字串</param>
        /// <param name="CopyImageChannel">要複製影像的頻道</param>
        /// <param name="CopyImage">複製的影像</param>
        public bool DisplayImageOnce(string strUri, Channel CopyImageChannel, out Bitmap CopyImage)
        {
            //傳入uri與channel編號
            if (mbSupportMultiPlay)
                throw new InvalidOperationException();

            // Same flow as the one-argument overload, plus a copy of the image shown in
            // CopyImageChannel.
            bool bSucc = false;
            IDVRImages dvrImg = GetIDVRImagesInstance(this.TargetMachineCode);
            SequenceImageData[] sis = null;
            string s = null;
            int iSP = 0;

            // Stays null when the channel does not match any item or the call fails.
            CopyImage = null;

            try
            {
                //設定Uri
                Uri ResRequestUri = new Uri(strUri);
                bool bSuccess = false;
                //設定讀取Channel數量
                GetChannelsCountOfMode(this.mDivisionMode);

                //開始讀取
                bSuccess = dvrImg.GetImages(ResRequestUri, this.SequencePlayTimeOut, out sis, out s, m_WebProxy);

                //處理回傳訊息
                if (bSuccess)
                {
                    for (int i = 0; i < sis.Length; i++)
                    {
                        iSP = sis[i].RealChannelID;
                        foreach (Channel currCh in this.Channels)
                        {
                            // CopyImageChannel is compared by reference, so it must come from the
                            // current Channels collection.
                            if (currCh.RealChannelID == iSP)
                            {
                                if (sis[i].ImageWorkState != ImgWorkStatus.None)
                                {
                                    ImgWorkStatus oldImgWorkState = this.MonitorWorkState, newImgWorkState = sis[i].ImageWorkState;
                                    if (newImgWorkState != oldImgWorkState)
                                        OnWorkStateChanged(currCh, oldImgWorkState, newImgWorkState);
                                }

                                if (sis[i].ImageState != ImageStatus.Invalid)
                                {
                                    if (sis[i].ImageState == ImageStatus.EOF)
                                        OnToEndHappened(currCh, "EOF");
                                    else if (sis[i].ImageState == ImageStatus.TOP)
                                        OnToEndHappened(currCh, "TOP");

                                    if (sis[i].ImageState == ImageStatus.None ||
                                        sis[i].ImageState == ImageStatus.Bad)
                                        continue;
                                }

                                if (sis[i].ImageWorkState != ImgWorkStatus.None && sis[i].currentPlayRate != 0)
                                {
                                    short oldPlayRate = this.MonitorPlayRate, newPlayRate = sis[i].currentPlayRate;
                                    if (oldPlayRate != newPlayRate)
                                        OnPlayRateChanged(currCh, oldPlayRate, newPlayRate, sis[i].ImageWorkState);
                                }

                                //設定時間
                                currCh.ImageRecordTime = "";
                                if (this.DisplayRecordData == 0)
                                {
                                    currCh.ImageRecordTime = sis[i].ImageRecordTime;
                                }
                                else
                                {
                                    string[] strValue = sis[i].ImageRecordTime.Split('/', '\n');
                                    currCh.ImageRecordTime = strValue[1] + "/" + strValue[0] + "/" + strValue[2];
                                }
                                try
                                {
                                    // new Bitmap(Image) makes an independent copy. The copy stays
                                    // valid after ShowPendingFrame disposes the shown frame on a
                                    // later replacement. If several items match the channel, the
                                    // last copy wins.
                                    if (currCh == CopyImageChannel)
                                        CopyImage = new Bitmap(sis[i].BitmapData);

                                    // The original bitmap goes to the screen. When the queuing
                                    // fails, the retry in the catch does not make another copy.
                                    currCh.ShowFrame(sis[i].BitmapData);
                                }
                                catch (InvalidOperationException)
                                {
                                    //畫面顯示失敗,略過處理
                                    Thread.Sleep(100);
                                    //重新畫現
                                    currCh.ShowFrame(sis[i].BitmapData);
                                }

                                this.AddPicCount();
                            }
                        }
                    }
                    // True whenever GetImages succeeded. CopyImage may still be null.
                    bSucc = true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Assert(false, ex.Message);
                Thread.Sleep(200);
            }

            return bSucc;
        }

        /// <summary>
        /// 由Monitor 啟動畫面上所有頻道的Run 方法以重新取得影像
        /// </summary>
        public void AllRun()
        {
            // All 16 sensor flags are cleared so that no alarm from an earlier session sounds when
            // the cells restart.
            for (int i = 0; i < (int)DivisionMode.Division16; i++)
            {
                this.mImgChannelsSensorAlarmState[i] = false;
            }
            for (int i = 0; i < (int)DivisionMode.Division16; i++)
            {
                this.mImgChannelsMotionAlarmState[i] = false;
            }
            // Cells without a Uri and cells already in Run are left alone.
            foreach (Channel currCh in this.Channels)
            {
                if (currCh.Uri != null && currCh.ChannelState != ChannelStatus.Run)
                {
                    currCh.Run();
                }
            }
            // Starts the alarm thread unless the buzzer is off or the thread already runs.
            this.StartDetectAlarm();
        }

        /// <summary>
        /// 由Monitor 啟動畫面上所有頻道的Run 方法以重新取得影像
        /// </summary>
        public void AllRun(bool ExcludeStop, bool ExcludePause)
        {
            // Clears both flag arrays like the parameterless overload.
            for (int i = 0; i < (int)DivisionMode.Division16; i++)
            {
                this.mImgChannelsSensorAlarmState[i] = false;
            }
            for (int i = 0; i < (int)DivisionMode.Division16; i++)
            {
                this.mImgChannelsMotionAlarmState[i] = false;
            }
            foreach (Channel currCh in this.Channels)
            {
                if (currCh.Uri != null && currCh.ChannelState != ChannelStatus.Run)
                {
                    // ExcludeStop is tested first. When both flags are true, only Stop cells are
                    // skipped: a Pause cell is still run, because the ExcludePause branch is never
                    // reached.
                    if (ExcludeStop)
                    {
                        // With ExcludeStop, cells in Pause or Close are run and cells in Stop keep
                        // their state.
                        if (currCh.ChannelState != ChannelStatus.Stop)
                            currCh.Run();
                    }
                    else if (ExcludePause)
                    {
                        // Reached only when ExcludeStop is false. Cells in Stop or Close are run
                        // and cells in Pause stay paused.
                        if (currCh.ChannelState != ChannelStatus.Pause)
                            currCh.Run();
                    }
                    else
                    {
                        // With neither flag every linked cell not yet running is started.
                        currCh.Run();
                    }
                }
            }
            // The alarm thread is started the same way as in AllRun().
            this.StartDetectAlarm();
        }

        /// <summary>
        /// 由Monitor 停止畫面上所有頻道的Stop 方法以停止取得影像
        /// </summary>
        public void AllStop()
        {
            foreach (Channel currCh in this.Channels)
            {
                if (currCh.Uri != null)
                {
                    // Only active cells are stopped. Cells in Close or already in Stop are left
                    // alone.
                    if (currCh.ChannelState == ChannelStatus.Run ||
                        currCh.ChannelState == ChannelStatus.Pause)
                    {
                        currCh.Stop();
                    }
                }
            }
            // Stopping the sound blocks until the alarm thread exits, which takes up to about a
            // second while it sleeps between checks.
            this.StopDetectAlarm();
        }

        /// <summary>
        /// 由Monitor 關閉畫面上所有頻道的Close 方法
        /// </summary>
        public void AllClose()
        {
            foreach (Channel currCh in this.Channels)
            {
                if (currCh.Uri != null)
                {
                    // Only cells in Run or Pause are closed. A cell in Stop keeps its Uri, title
                    // and RealChannelID.
                    if (currCh.ChannelState == ChannelStatus.Run ||
                        currCh.ChannelState == ChannelStatus.Pause)
                    {
                        // Close stops the stream, clears the link data and sets the state to
                        // Close.
                        currCh.Close();
                    }
                }
            }
            // The alarm thread stops here as well. The DivisionMode setter relies on this before
            // it rebuilds the grid.
            this.StopDetectAlarm();
        }

        /// <summary>
        /// 由Monitor 暫停畫面上所有頻道的Pause 方法以暫停更新影像
        /// </summary>
        public void AllPause()
        {
            foreach (Channel currCh in this.Channels)
            {
                if (currCh.Uri != null)
                {
                    // Only running cells pause. The alarm thread keeps checking, and paused cells
                    // have their flags cleared because they are not in Run.
                    if (currCh.ChannelState == ChannelStatus.Run)
                    {
                        currCh.Pause();
                    }
                }
            }
        }

        /// <summary>
        /// Starts the background sound thread after stopping any leftover one. Calling it again
        /// while the thread runs does nothing.
        /// </summary>
        public void StartDetectAlarm()
        {
            // With the buzzer off, an existing thread is stopped and no new one starts.
            if (!mAlarmBuzzerOn)
            {
                StopDetectAlarm();
            }
            else
            {
                // DetectAlarmRunning also cleans up a thread that has already ended, so a stale
                // thread is not mistaken for a live one.
                if (this.DetectAlarmRunning)
                    return;

                //啟動工作項目			
                this.stopSoundEvent = new ManualResetEvent(false);

                //使用 AudioPlayer 播放聲音
                lordaTor.AudioPlayer.AudioPlayerProxy.InitProxy();
                // A new thread is created on each start. The stop event created just before
                // belongs to this thread.
                this.AlarmSoundThread = new Thread(AlarmSoundThreadWorker);
                this.AlarmSoundThread.IsBackground = true;
                this.AlarmSoundThread.Priority = ThreadPriority.Normal;
                this.AlarmSoundThread.Name = "AlarmSound Thread";
                // Started last, after the stop event and the audio proxy are ready, because the
                // worker uses the event from its first loop pass.
                this.AlarmSoundThread.Start();
            }
        }

        /// <summary>
        /// A no-op when no thread runs. Otherwise it signals the thread and waits for it to end.
        /// </summary>
        public void StopDetectAlarm()
        {
            if (this.DetectAlarmRunning)
                this.WaitDetectAlarmForStop();
        }
        #region "AlarmSound private Property and Method"

        /// <summary>
        /// This getter has a side effect: when the thread has ended, it frees the thread reference
        /// and the stop event before returning false.
        /// </summary>
        private bool DetectAlarmRunning
        {
            get
            {
                if (this.AlarmSoundThread != null)
                {
                    // Join(0) returns at once: false while the thread is alive, true once it has
                    // finished.
                    if (!this.AlarmSoundThread.Join(0))
                    {
                        return true;
                    }
                    else
                    {
                        this.FreeDetectAlarm();
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Must run only while AlarmSoundThread and stopSoundEvent exist. StopDetectAlarm checks
        /// DetectAlarmRunning first.
        /// </summary>
        private void WaitDetectAlarmForStop()
        {
            if (this.AlarmSoundThread != null)
            {
                // The worker checks this event at the top of each pass, so it sees the signal
                // within about one second.
                this.stopSoundEvent.Set();
                // Unbounded wait. It returns once the worker finishes its current sleep and sees
                // the event.
                this.AlarmSoundThread.Join();
                // The event is closed only after the thread has ended, so the worker never waits
                // on a closed handle.
                this.FreeDetectAlarm();
            }
        }

        private void FreeDetectAlarm()
        {
            // Clearing the references lets the next StartDetectAlarm create a fresh thread and
            // event.
            this.AlarmSoundThread = null;
            if (this.stopSoundEvent != null)
                this.stopSoundEvent.Close();

            this.stopSoundEvent = null;
        }

        /// <summary>
        /// Each pass clears the flags of cells not in Run, plays the alarm once if any remaining
        /// flag is set, and then sleeps a second.
        /// </summary>
        private void AlarmSoundThreadWorker()
        {
            int i = 0;

            // Leaves only through the stop event. Exceptions are absorbed in the catches below.
            while (true)
            {
                // A zero timeout makes this a non-blocking check of the stop signal.
                if (this.stopSoundEvent.WaitOne(0, false))
                {
                    return;
                }

                try
                {
                    //設定讀取Channel數量
                    i = 0;
                    // The index is a grid position, so every cell of the grid is checked, also
                    // behind empty ones. The flag arrays hold 16 entries, one for each cell of the
                    // largest grid.
                    for (; i < this.Channels.Count; i++)
                    {
                        if (this.Channels[i + 1].ChannelState != ChannelStatus.Run)
                        {
                            this.mImgChannelsSensorAlarmState[i] = false;
                            this.mImgChannelsMotionAlarmState[i] = false;
                        }
                    }

                    i = 0;
                    // Example: cells 1 to 4 run and only cell 3 has a motion flag, so PlayAlarm
                    // runs once. With MCODE_3024 all 16 slots were set, but the first loop has
                    // already cleared the slots of cells not in Run.
                    for (; i < this.Channels.Count; i++)
                    {
                        if (mImgChannelsSensorAlarmState[i] || mImgChannelsMotionAlarmState[i])
                        {
                            //使用 AudioPlayer 播放聲音
                            lordaTor.AudioPlayer.AudioPlayerProxy.PlayAlarm();
                            // One sound per pass, however many cells are flagged.
                            break;
                        }
                    }

                    // The one-second sleep sets the repeat rate of the alarm while flags stay set.
                    System.Threading.Thread.Sleep(1000);
                }
                catch (ThreadInterruptedException)
                {
                }
                catch
                {
                    // Any other failure, such as the collection being rebuilt mid-pass, is waited
                    // out for 200 ms before the next try.
                    System.Threading.Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// Writes all 16 slots, including those beyond the current grid. The sound loop clears
        /// slots of cells that are not running.
        /// </summary>
        private void setAllChannelsAlarmSoundSensor(bool bSensor)
        {
            for (int i = 0; i < (int)DivisionMode.Division16; i++)
            {
                this.mImgChannelsSensorAlarmState[i] = bSensor;
            }
        }

        /// <summary>
        /// The motion counterpart of setAllChannelsAlarmSoundSensor, used by the MCODE_3024 and
        /// batch paths.
        /// </summary>
        private void setAllChannelsAlarmSoundMotion(bool bMotion)
        {
            for (int i = 0; i < (int)DivisionMode.Division16; i++)
            {
                this.mImgChannelsMotionAlarmState[i] = bMotion;
            }
        }

        #endregion

        /// <summary>
        /// 取得圖示更新次數
        /// </summary>
        /// <returns></returns>
        public int GetPicCount()
        {
            // Reads and resets in one step under the lock, so no increment falls between the read
            // and the reset. Polling every second gives frames per second: 25 frames shown since
            // the last call returns 25, and counting starts again from 0.
            int iCount = 0;
            lock (SyncRoot)
            {
                //取值
                iCount = this.miPicTimerCount;
                //歸零
                this.miPicTimerCount = 0;
            }
            return iCount;
        }

        /// <summary>
        /// 增加圖示更新次數
        /// </summary>
        public void AddPicCount()
        {
            // Called from worker threads and the UI thread alike, so the increment takes the same
            // lock as the read.
            lock (SyncRoot)
            {
                this.miPicTimerCount++;
            }
        }
        #endregion

        #region "DivisionMonitor class Private functions"

        #region "Form functions"

        /// <summary>
        /// 設定分割器
        /// </summary>
        /// <param name="dvsType"></param>
        private void SetDivision(DivisionMode dvsType)
        {
            // Rebuilds the whole grid: it drops every control and Channel and creates a Panel,
            // PictureBox and Channel for cells 1 to N, where N is the mode's value.
            int iCCount = 0;
            // Width and height are sampled once. Each cell's size and position follow from them by
            // integer division.
            int iWidth = base.Width; 
            int iHeight = base.Height;
            int iTempWidth = 0; 
            int iTempHeight = 0;
            int iChannelWidth = 0; 
            int iChannelHeight = 0;
            Rectangle rcBorder, rcScreen;
            int rcBorderLocX = 0; 
            int rcBorderLocY = 0;

            // Removes the old panels from the control. Their Channel objects become unreachable
            // through this monitor.
            base.Controls.Clear();
            // The fresh collection gets cells in order, so collection index i is the cell with Tag
            // i.
            mChannels = new ChannelsCollection();

            //取得目前設定的Channel數
            iCCount = GetChannelsCountOfMode(dvsType);

            //依照所需的Channel數,依序設定Channel狀態
            for (int i = 1; i <= iCCount; i++)
            {
                #region "Setting Channel"
                // The four square layouts share one formula. The non-short-circuit | on bools
                // gives the same result as ||.
                if (dvsType == DivisionMode.Division16 | 
                    dvsType == DivisionMode.Division9 |
                    dvsType == DivisionMode.Division4 |
                    dvsType == DivisionMode.Division1)
                {
                    int iCol = 0, iRow = 0;

                    // For square layouts the side is the root of the count: 16 gives 4, 9 gives 3,
                    // 4 gives 2 and 1 gives 1.
                    iCol = iRow = (int)Math.Sqrt(iCCount);

                    // Integer division leaves the remainder unused. With Width 643 and 4 columns
                    // each cell is 160 wide and 3 px on the right stay empty.
                    iTempWidth = (iWidth / iCol);
                    iTempHeight = (iHeight / iRow);

                    // Cells fill row by row. Cell 6 in a 4×4 grid sits at column (5 % 4) = 1 and
                    // row (5 / 4) = 1, so x is 160 and y is one cell height.
                    rcBorderLocX = (((i - 1) % iCol) * iTempWidth); //x
                    rcBorderLocY = (((i - 1) / iRow) * iTempHeight); //y
                }
                else if (dvsType == DivisionMode.Division6)
                {
                    // Division6: cell 1 covers the top-left two thirds in both directions. Cells 2
                    // and 3 fill the right column and cells 4 to 6 the bottom row.
                    if (i == 1)
                    {
                        // Dividing before multiplying rounds down first: a width of 600 gives 400,
                        // and 601 also gives 400.
                        iTempWidth = (iWidth / 3) * 2;
                        iTempHeight = (iHeight / 3) * 2;
                        rcBorderLocX = 0; //x
                        rcBorderLocY = 0; //y
                    }
                    else
                    {
                        iTempWidth = iWidth / 3;
                        iTempHeight = iHeight / 3;

                        // Cells 2 and 3 stack down the right column at x = 2/3 of the width.
                        if (i == 2 || i == 3)
                        {
                            rcBorderLocX = (2 * iTempWidth);
                            rcBorderLocY = ((i - 2) * iTempHeight);
                        }
                        else
                        {
                            // Cells 4, 5 and 6 sit at columns 0, 1 and 2 of the bottom row. With a
                            // width of 600, cell 5 starts at x = 200.
                            rcBorderLocX = ((i - 4) * iTempWidth);
                            rcBorderLocY = (iTempHeight * 2);
                        }
                    }
                }
                else if (dvsType == DivisionMode.Division8)
                {
                    // Division8: cell 1 covers three quarters in both directions. Cells 2 to 4
                    // fill the right column and cells 5 to 8 the bottom row.
                    if (i == 1)
                    {
                        iTempWidth = (iWidth / 4) * 3;
                        iTempHeight = (iHeight / 4) * 3;
                        rcBorderLocX = 0; //x
                        rcBorderLocY = 0; //y
                    }
                    else
                    {
                        iTempWidth = iWidth / 4;
                        iTempHeight = iHeight / 4;

                        // Cells 2 to 4 sit at x = 3 quarters and y = 0, 1 and 2 quarters.
                        if (i >= 2 && i <= 4)
                        {
                            rcBorderLocX = (3 * iTempWidth);
                            rcBorderLocY = ((i - 2) * iTempHeight);
                        }
                        else
                        {
                            // Cells 5 to 8 take columns 0 to 3 of the bottom row. Cell 8 starts at
                            // 3 quarters of the width.
                            rcBorderLocX = ((i - 5) * iTempWidth);
                            rcBorderLocY = (iTempHeight * 3);
                        }
                    }
                }
                else if (dvsType == DivisionMode.Division10)
                {
                    // Division10: cells 1 and 2 split the top half side by side. Cells 3 to 10
                    // form two rows of four quarter-size cells below.
                    if (i == 1 || i == 2)
                    {
                        iTempWidth = (iWidth / 2);
                        iTempHeight = (iHeight / 2);
                        rcBorderLocX = (((i - 1) % 2) * iTempWidth); //x
                        rcBorderLocY = 0; //y
                    }
                    else
                    {
                        iTempWidth = iWidth / 4;
                        iTempHeight = iHeight / 4;
                        // Cell 7 gives column (4 % 4) = 0. Cell 6 gives column 3.
                        rcBorderLocX = (((i - 3) % 4) * iTempWidth);//x
                        // Rows start at half height. Cell 7 is in the second small row, (4 / 4) =
                        // 1, so y = 3 quarters of the height.
                        rcBorderLocY = (2 * iTempHeight) + ((i - 3) / 4) * iTempHeight;//y
                    }
                }
                else if (dvsType == DivisionMode.Division13)
                {
                    // Division13: cell 1 covers the top-left quarter of the area. Cells 2 to 5
                    // form a 2×2 block at top right, and cells 6 to 13 form two rows of four
                    // below.
                    if (i == 1)
                    {
                        iTempWidth = (iWidth / 4) * 2;
                        iTempHeight = (iHeight / 4) * 2;
                        rcBorderLocX = 0; //x
                        rcBorderLocY = 0; //y
                    }
                    else
                    {
                        iTempWidth = iWidth / 4;
                        iTempHeight = iHeight / 4;

                        if (i >= 2 && i <= 5)
                        {
                            // Cells 2 to 5 alternate between two columns starting at half width.
                            // Cell 5 gives (3 % 2) = 1, so x = 3 quarters.
                            rcBorderLocX = (2 * iTempWidth) + (((i - 2) % 2) * iTempWidth); //x
                            // Rows of the right block: cells 2 and 3 are on row 0, cells 4 and 5
                            // on row 1.
                            rcBorderLocY = ((i - 2) / 2) * iTempHeight; //y
                        }
                        else
                        {
                            rcBorderLocX = (((i - 6) % 4) * iTempWidth);
                            // Cells 6 to 9 fill the third quarter-row and cells 10 to 13 the last.
                            // Cell 11 sits at column 1 of row 1 below half height.
                            rcBorderLocY = (2 * iTempHeight) + ((i - 6) / 4) * iTempHeight;
                        }
                    }
                }
                #endregion

                // The screen is the cell minus the border on both sides, never below 0. A 160 px
                // cell with border 2 gives a 156 px screen.
                iChannelWidth = iTempWidth - (2 * miChannelBorderWidth) > 0 ? (iTempWidth - (2 * miChannelBorderWidth)) : 0;
                iChannelHeight = iTempHeight - (2 * miChannelBorderWidth) > 0 ? (iTempHeight - (2 * miChannelBorderWidth)) : 0;

                //建立區域
                rcScreen = new Rectangle(new Point(miChannelBorderWidth, miChannelBorderWidth),
                    new Size(iChannelWidth, iChannelHeight));

                // The border panel takes the whole cell. The screen inside it is offset by the
                // border width, so the panel colour shows as a frame.
                rcBorder = new Rectangle(new Point(rcBorderLocX, rcBorderLocY), new Size(iTempWidth, iTempHeight));

                Panel pnlBorder = new Panel();
                PictureBox picScreen = new PictureBox();

                //執行設定
                picScreen.Name = "Screen" + i;
                // Screens start with the current background and size mode, so new cells match the
                // property values.
                picScreen.BackColor = this.mChannelScreenColor;
                picScreen.Location = rcScreen.Location;
                picScreen.Size = rcScreen.Size;
                picScreen.SizeMode = GetRealSizeMode(this.mChannelsSizeMode);
                // Drops are accepted on the screen, not the border. DragOver and DragDrop find the
                // cell through Tag.
                picScreen.AllowDrop = true;
                picScreen.MouseEnter += new System.EventHandler(this.picScreen_MouseEnter);
                picScreen.MouseLeave += new System.EventHandler(this.picScreen_MouseLeave);
                picScreen.DragOver += new System.Windows.Forms.DragEventHandler(this.picScreen_DragOver);
                picScreen.DragDrop += new System.Windows.Forms.DragEventHandler(this.picScreen_DragDrop);
                // The Tag holds the 1-based cell number. The mouse and drag handlers use it as the
                // collection index.
                picScreen.Tag = i;

                pnlBorder.Name = "Border" + i;
                pnlBorder.BackColor = this.mChannelBorderColor;
                pnlBorder.Location = rcBorder.Location;
                pnlBorder.Size = rcBorder.Size;
                pnlBorder.Tag = i;
                // The screen becomes a child of the border panel, so its location is relative to
                // the panel.
                pnlBorder.Controls.Add(picScreen);

                //加入Form內
                base.Controls.Add(pnlBorder);

                //建立實際的Channel
                Channel newCh = new Channel();

                // The Channel keeps both controls. Colour, size mode and image changes reach the
                // cell through them.
                newCh.BorderControl = pnlBorder;
                newCh.ScreenControl = picScreen;
                newCh.ChannelNO = i;
                // Must be set before any Channel method runs, because Run, Stop, ShowImage and
                // Paint all go through GetParent().
                newCh.SetParent(this);
                newCh.BrandImage = this.mChannelBrandImage;
                // The overlay text and icons are drawn by the channel's own paint handler after
                // the PictureBox draws its image.
                newCh.ScreenControl.Paint += new PaintEventHandler(newCh.ScreenControl_Paint);

                mChannels.Add(newCh);
            }
        }
        /// <summary>
        /// Recomputes positions and sizes for the existing controls with the same formulas as
        /// SetDivision. It creates or removes nothing, so cells keep their channels and streams
        /// across a resize.
        /// </summary>
        private void AdjustDivisionSize()
        {
            //若channels還沒初始化,則傳回
            if (this.mChannels == null | this.mChannels.Count == 0)
                return;

            // It returns when the grid has no cells.
            int iCCount = 0;
            int iWidth = base.Width;
            int iHeight = base.Height;
            int iTempWidth = 0;
            int iTempHeight = 0;
            int iChannelWidth = 0; 
            int iChannelHeight = 0;
            Rectangle rcBorder, rcScreen;
            int rcBorderLocX = 0;
            int rcBorderLocY = 0;



            //取得目前設定的Channel數
            iCCount = GetChannelsCountOfMode(mDivisionMode);

            //依照所需的Channel數,依序設定Channel狀態
            for (int i = 1; i <= iCCount; i++)
            {
                #region "Setting Channel"

                if (this.mDivisionMode == DivisionMode.Division16 |
                    this.mDivisionMode == DivisionMode.Division9 |
                    this.mDivisionMode == DivisionMode.Division4 |
                    this.mDivisionMode == DivisionMode.Division1)
                {
                    int iCol = 0, iRow = 0;

                    // Same square-root side as SetDivision, taken from the current mode.
                    iCol = iRow = (int)Math.Sqrt(iCCount);

                    iTempWidth = (iWidth / iCol);
                    iTempHeight = (iHeight / iRow);

                    rcBorderLocX = (((i - 1) % iCol) * iTempWidth); //x
                    rcBorderLocY = (((i - 1) / iRow) * iTempHeight); //y
                }
                else if (this.mDivisionMode == DivisionMode.Division6)
                {
                    if (i == 1)
                    {
                        iTempWidth = (iWidth / 3) * 2;
                        iTempHeight = (iHeight / 3) * 2;
                        rcBorderLocX = 0; //x
                        rcBorderLocY = 0; //y
                    }
                    else
                    {
                        iTempWidth = iWidth / 3;
                        iTempHeight = iHeight / 3;

                        if (i == 2 || i == 3)
                        {
                            rcBorderLocX = (2 * iTempWidth);
                            rcBorderLocY = ((i - 2) * iTempHeight);
                        }
                        else
                        {
                            rcBorderLocX = ((i - 4) * iTempWidth);
                            rcBorderLocY = (iTempHeight * 2);
                        }
                    }
                }
                else if (this.mDivisionMode == DivisionMode.Division8)
                {
                    if (i == 1)
                    {
                        iTempWidth = (iWidth / 4) * 3;
                        iTempHeight = (iHeight / 4) * 3;
                        rcBorderLocX = 0; //x
                        rcBorderLocY = 0; //y
                    }
                    else
                    {
                        iTempWidth = iWidth / 4;
                        iTempHeight = iHeight / 4;

                        if (i >= 2 && i <= 4)
                        {
                            rcBorderLocX = (3 * iTempWidth);
                            rcBorderLocY = ((i - 2) * iTempHeight);
                        }
                        else
                        {
                            rcBorderLocX = ((i - 5) * iTempWidth);
                            rcBorderLocY = (iTempHeight * 3);
                        }
                    }
                }
                else if (this.mDivisionMode == DivisionMode.Division10)
                {
                    if (i == 1 || i == 2)
                    {
                        iTempWidth = (iWidth / 2);
                        iTempHeight = (iHeight / 2);
                        rcBorderLocX = (((i - 1) % 2) * iTempWidth); //x
                        rcBorderLocY = 0; //y
                    }
                    else
                    {
                        iTempWidth = iWidth / 4;
                        iTempHeight = iHeight / 4;
                        rcBorderLocX = (((i - 3) % 4) * iTempWidth);//x
                        rcBorderLocY = (2 * iTempHeight) + ((i - 3) / 4) * iTempHeight;//y
                    }
                }
                else if (this.mDivisionMode == DivisionMode.Division13)
                {
                    if (i == 1)
                    {
                        iTempWidth = (iWidth / 4) * 2;
                        iTempHeight = (iHeight / 4) * 2;
                        rcBorderLocX = 0; //x
                        rcBorderLocY = 0; //y
                    }
                    else
                    {
                        iTempWidth = iWidth / 4;
                        iTempHeight = iHeight / 4;

                        if (i >= 2 && i <= 5)
                        {
                            rcBorderLocX = (2 * iTempWidth) + (((i - 2) % 2) * iTempWidth); //x
                            rcBorderLocY = ((i - 2) / 2) * iTempHeight; //y
                        }
                        else
                        {
                            rcBorderLocX = (((i - 6) % 4) * iTempWidth);
                            rcBorderLocY = (2 * iTempHeight) + ((i - 6) / 4) * iTempHeight;
                        }
                    }
                }
                #endregion

                // The border width may have changed since the grid was built. The new value is
                // applied to every cell's inset here.
                iChannelWidth = iTempWidth - (2 * miChannelBorderWidth) > 0 ? iTempWidth - (2 * miChannelBorderWidth) : 0;
                iChannelHeight = iTempHeight - (2 * miChannelBorderWidth) > 0 ? iTempHeight - (2 * miChannelBorderWidth) : 0;

                //建立區域
                rcScreen = new Rectangle(new Point(miChannelBorderWidth, miChannelBorderWidth),
                    new Size(iChannelWidth, iChannelHeight));

                rcBorder = new Rectangle(new Point(rcBorderLocX, rcBorderLocY), new Size(iTempWidth, iTempHeight));

                // The indexer is 1-based, matching the loop variable. The collection holds exactly
                // iCCount cells because SetDivision built it from the same mode.
                this.mChannels[i].ScreenControl.Location = rcScreen.Location;
                this.mChannels[i].ScreenControl.Size = rcScreen.Size;

                // Panels move last. Each screen already has its new offset and size inside the
                // panel.
                this.mChannels[i].BorderControl.Location = rcBorder.Location;
                this.mChannels[i].BorderControl.Size = rcBorder.Size;
            }
        }
        #endregion

        #region "local define function"
        /// <summary>
        /// 取得實際使用的PictureBoxSizeMode
        /// </summary>
        /// <returns></returns>
        private PictureBoxSizeMode GetRealSizeMode(ImageSizeMode szChannelsSizeMode)
        {
            // The control's own enum knows two modes. Everything else falls through to Normal.
            switch (szChannelsSizeMode)
            {
                case ImageSizeMode.StretchImage:
                    return System.Windows.Forms.PictureBoxSizeMode.StretchImage;
                case ImageSizeMode.CenterImage:
                    return System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                default:
                    return System.Windows.Forms.PictureBoxSizeMode.Normal;
            }
        }

        /// <summary>
        /// 取得實際使用的IJpeg_Header實例
        /// </summary>
        /// <param name="strTargetMachineCode"></param>
        /// <returns></returns>
        private IJpeg_Header GetIJpeg_HeaderInstance(string strTargetMachineCode)
        {
            IJpeg_Header ijh = null;

            // The switch reads TargetMachineCode, so the argument passed in does not change the
            // result. Each call creates a new parser, which keeps threads from sharing one.
            switch (this.TargetMachineCode)
            {
                // Three codes share JpegHeader3016. That is also why only these three raise disk
                // events and draw icons.
                case MCODE_3016:
                    ijh = new JpegHeader3016();
                    break;
                case MCODE_3009:
                    ijh = new JpegHeader3016();
                    break;
                case MCODE_3004:
                    ijh = new JpegHeader3016();
                    break;
                // MCODE_3024 gets its own parser. Other paths additionally read the raw byte at
                // offset 40 for this code.
                case MCODE_3024:
                    ijh = new JpegHeader3024();
                    break;
                case MCODE_3014:
                    ijh = new JpegHeader3014();
                    break;
            }

            return ijh;
        }
        /// <summary>
        /// 取得實際使用的IDVRImages實例
        /// </summary>
        /// <param name="strTargetMachineCode"></param>
        /// <returns></returns>
        private IDVRImages GetIDVRImagesInstance(string strTargetMachineCode)
        {
            IDVRImages dvr = null;

            // Like the header factory, this reads TargetMachineCode. Only MCODE_3014 gets a batch
            // reader; every other code gets null.
            switch (this.TargetMachineCode)
            {
                case MCODE_3014:
                    dvr = new DVRImages3014();
                    break;
            }

            return dvr;
        }

        /// <summary>
        /// 利用設定模式取得模式的Channel 數量
        /// </summary>
        /// <param name="dvsType"></param>
        /// <returns></returns>
        private int GetChannelsCountOfMode(DivisionMode dvsType)
        {
            // The mode's underlying value is the cell count, which the layouts and loops elsewhere
            // rely on. Division13, for example, yields 13 cells only if its value is 13.
            return (int)dvsType;
        }

        #endregion

        #region "UserControl event"

        /// <summary>
        /// Every resize repositions cells in place. Running streams are not interrupted.
        /// </summary>
        private void DivisionMonitor_Resize(object sender, System.EventArgs e)
        {
            //調整分割器大小
            AdjustDivisionSize();
        }
        #endregion

        #region "Channel Mouse event"
        private void picScreen_MouseEnter(object sender, System.EventArgs e)
        {
            // The hover colour is applied only while ChannelMouseFocus is on. Leaving restores the
            // normal border colour.
            if (this.mChannelMouseFocus)
            {
                // The sender is the screen PictureBox whose Tag SetDivision set to the cell
                // number.
                PictureBox pb = sender as PictureBox;

                // The indexer returns null for a Tag outside 1 to Count, so a stale screen cannot
                // throw here.
                if(pb != null && this.mChannels[(int)pb.Tag] != null)
                    this.mChannels[(int)pb.Tag].BorderControl.BackColor = this.mChannelHoverColor;
            }
        }

        private void picScreen_MouseLeave(object sender, System.EventArgs e)
        {
            if (mChannelMouseFocus)
            {
                PictureBox pb = sender as PictureBox;

                // The border goes back to the current ChannelsBorderColor, which may have changed
                // while hovering.
                if (pb != null && this.mChannels[(int)pb.Tag] != null)
                    this.mChannels[(int)pb.Tag].BorderControl.BackColor = this.mChannelBorderColor;
            }
        }
        #endregion

        #region "Drag Channel control"
        private void picScreen_DragOver(object sender, DragEventArgs e)
        {
            // Accepts only TreeNode data whose Tag is a Uri. Anything else shows the "no drop"
            // cursor.
            PictureBox pb = sender as PictureBox;

            if (pb == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (!e.Data.GetDataPresent(typeof(TreeNode)))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // GetData returns the dragged node itself, so its Tag, Index and Text are read live.
            TreeNode tn = (TreeNode)e.Data.GetData(typeof(TreeNode));
            Uri uri = tn.Tag as Uri;

            if (uri == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // KeyState bit 1 is the left mouse button (Mono leaves it out of KeyState, so the
            // button state is read too). Move is preferred over Copy when both are allowed, and
            // both lead to the same action on drop.
            bool bLeft = (e.KeyState & 1) == 1 || (Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left;
            // Move is preferred over Copy when the source allows both. Either one reaches the same
            // reassignment in DragDrop.
            if (bLeft && (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                e.Effect = DragDropEffects.Move;
            }
            else if (bLeft && (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
                e.Effect = DragDropEffects.None;

            // Recorded on every DragOver, including rejected ones. DragDrop then acts on the cell
            // under the pointer.
            miDropChannelNo = (int)pb.Tag;
        }

        private void picScreen_DragDrop(object sender, DragEventArgs e)
        {
            // A failed drop is reported to the debugger and does not propagate into the drag-drop
            // machinery.
            try
            {
                if (e.Data.GetDataPresent(typeof(TreeNode)))
                {
                    TreeNode tn = (TreeNode)e.Data.GetData(typeof(TreeNode));
                    Uri uri = tn.Tag as Uri;

                    // The Effect was chosen in DragOver. A drop arriving with None does nothing.
                    if (e.Effect == DragDropEffects.Copy || e.Effect == DragDropEffects.Move)
                    {
                        // Close stops the old stream and clears the cell before the new link is
                        // set, so the old thread cannot outlive the change.
                        this.mChannels[miDropChannelNo].Close();

                        // A Uri that is null, from a node whose Tag is not a Uri, makes the Run
                        // call below return false.
                        this.mChannels[miDropChannelNo].Uri = uri;
                        // The node's position among its siblings, plus one, becomes the real
                        // channel number. The third node gives 3.
                        this.mChannels[miDropChannelNo].RealChannelID = tn.Index + 1;
                        // Text without a colon is used whole as the title.
                        if (tn.Text.IndexOf(':') == -1)
                        {
                            this.mChannels[miDropChannelNo].ChannelTitle = tn.Text;
                        }
                        else
                        {
                            // Only the part after the first colon is kept. "3:Gate" becomes "Gate"
                            // and "a:b:c" becomes "b:c".
                            this.mChannels[miDropChannelNo].ChannelTitle = tn.Text.Substring(tn.Text.IndexOf(':') + 1);
                        }

                        // Run picks the thread or sequence mode according to the monitor's
                        // UseMultiPlay at this moment.
                        this.mChannels[miDropChannelNo].Run();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Assert(false, ex.Message);
            }
        }
        #endregion
        #endregion

        #region "Channel Class" 

        #region "Constructor"

        /// <summary>
        /// Close is the idle state after construction and after Close(). Run streams, Pause holds a
        /// thread or sequence slot, and Stop ends streaming but keeps the link data.
        /// </summary>
        public enum ChannelStatus
        {
            Close = 0,
            Run = 1,
            Pause = 2,
            Stop = 3
        }

        /// <summary>
        /// 在DivisionMonitor容器內的Channel 管理元件
        /// </summary>
        public class Channel
        {
            #region "Run Thread private variable & State flag"
            //執行緒時使用的變數
            private System.Threading.Thread VideoThread;
            /// <summary>
            /// The request currently used by the channel thread. Pause and Stop check it for null
            /// to tell whether the thread has connected at least once.
            /// </summary>
            private DVRNetRequest dvrReq;
            /// <summary>
            /// Auto-reset: Run sets it once to resume a paused worker, and the worker's wait
            /// consumes the signal.
            /// </summary>
            public System.Threading.AutoResetEvent CompletePauseSignal = new System.Threading.AutoResetEvent(false);
            #endregion

            #region "Channel class Data"
            //使用者介面
            private Panel pnlBorder;
            private PictureBox picScreen;

            //channel資訊
            private int miChannelNO;
            /// <summary>
            /// Per-channel baselines for the "2" notify path used by codes other than MCODE_3024.
            /// They start at the enum's default value.
            /// </summary>
            private ImgMotionAlarmState mLastMotionState;
            private ImgSensorAlarmState mLastSensorState;
            /// <summary>
            /// Zero means no real channel is assigned. Paint draws no channel label for zero, and
            /// Close resets it to zero.
            /// </summary>
            private int miRealChannelID;
            private string msChannelTitle;
            /// <summary>
            /// Milliseconds for this channel's own requests, default 10000.
            /// </summary>
            private int miTimeOut;

            //狀態記錄:close , run , pause, stop
            private ChannelStatus chState;

            private string msImageRecordTime;
            /// <summary>
            /// Set from the frame header only in Live mode. Paint draws the alarm icon while this
            /// is true.
            /// </summary>
            private bool mbImageAlarmEnable;
            private bool mbImageMotionEnable;

            /// <summary>
            /// Written under lock. VideoThreadWorker reads it at the top of each pass and leaves
            /// when it is null.
            /// </summary>
            private Uri mUri;
            private DivisionMonitor mParentMonitor;
            /// <summary>
            /// The same object the monitor's ChannelBrandImage holds. ShowPendingFrame uses this
            /// reference to avoid disposing it.
            /// </summary>
            private Image mBrandImage;
            private Byte[] bJPEGHeader;
            #endregion

            public Channel()
            {
                // The channel request timeout is set to 10000 ms here; the monitor's sequence
                // requests use SequencePlayTimeOut.
                this.miTimeOut = 10000;
                this.miRealChannelID = 0;
                this.msImageRecordTime = "";

                // Writes to chState are made under lock (this) throughout the class. Reads are not
                // locked.
                lock (this)
                {
                    this.chState = ChannelStatus.Close;
                }
            }

            #region Channel's UI

            /// <summary>
            /// Channel's 框邊界
            /// </summary>
            public Panel BorderControl
            {
                get { return this.pnlBorder; }
                set { this.pnlBorder = value; }
            }

            /// <summary>
            /// Channel's 顯示影像區域的控制項
            /// </summary>
            public PictureBox ScreenControl
            {
                get { return this.picScreen; }
                set { this.picScreen = value; }
            }
            #endregion

            #region "Properties"
            /// <summary>
            /// 該頻道影像的連結
            /// </summary>
            public Uri Uri
            {
                get { return this.mUri; }
                set
                {
                    // The lock matches the other state writes but does not stop a running thread.
                    // Changing Uri without Close leaves the thread on the old request until its
                    // next pass.
                    lock (this)
                    {
                        this.mUri = value;
                    }
                }
            }

            /// <summary>
            /// Channel's 該頻道的唯一值(不可更改)
            /// </summary>
            public int ChannelNO
            {
                // The cell position, 1 to N. ChannelNO - 1 indexes the monitor's 16-entry alarm
                // arrays.
                get { return this.miChannelNO; }
                set { miChannelNO = value; }
            }

            /// <summary>
            /// 前一次取得的移動偵測狀態
            /// </summary>
            public ImgMotionAlarmState lastMotionState
            {
                // Only the frame paths for codes other than MCODE_3024 read and write this.
                get { return this.mLastMotionState; }
                set { this.mLastMotionState = value; }
            }

            /// <summary>
            /// 前一次取得的感應偵狀態
            /// </summary>
            public ImgSensorAlarmState lastSensorState
            {
                get { return this.mLastSensorState; }
                set { this.mLastSensorState = value; }
            }

            /// <summary>
            /// Channel's 與DVR聯繫的真實頻道編號
            /// </summary>
            public int RealChannelID
            {
                // Matched against SequenceImageData.RealChannelID in the batch paths and shown as
                // "CH n" by Paint.
                get { return miRealChannelID; }
                set { miRealChannelID = value; }
            }

            /// <summary>
            /// Channel's 該Channel的名稱
            /// </summary>
            public string ChannelTitle
            {
                get { return msChannelTitle; }
                set { msChannelTitle = value; }
            }

            /// <summary>
            /// Channel's 影像上的錄影時間
            /// </summary>
            public string ImageRecordTime
            {
                // Paint draws this when DisplayRecordTime is on. An empty string hides the time.
                get { return this.msImageRecordTime; }
                set { this.msImageRecordTime = value; }
            }

            /// <summary>
            /// Channel's 影像上是否啟動啟動感應偵錄影
            /// </summary>
            public bool ImageAlarmEnable
            {
                // Drives the alarm icon in Paint for the three codes that share JpegHeader3016.
                get { return this.mbImageAlarmEnable; }
                set { this.mbImageAlarmEnable = value; }
            }

            /// <summary>
            /// Channel's 影像上是否啟動啟動移動偵測錄影
            /// </summary>
            public bool ImageMotionEnable
            {
                get { return this.mbImageMotionEnable; }
                set { this.mbImageMotionEnable = value; }
            }

            /// <summary>
            /// Channel's 與DVR聯繫的逾時值
            /// </summary>
            public int TimeOut
            {
                // Used by VideoThreadWorker and both GetImageOnce overloads.
                get { return miTimeOut; }
                set { miTimeOut = value; }
            }

            /// <summary>
            /// The monitor that built this channel. Null only for a Channel never passed through
            /// SetDivision.
            /// </summary>
            public DivisionMonitor GetParent()
            {
                return mParentMonitor;
            }

            /// <summary>
            /// Internal so that only the monitor assigns ownership.
            /// </summary>
            internal void SetParent(DivisionMonitor dm)
            {
                mParentMonitor = dm;
            }
            #endregion
            /// <summary>
            /// Holds at most one frame waiting for the UI thread. ShowFrame writes it,
            /// ShowPendingFrame takes it, and both hold lock (this).
            /// </summary>
            private Image mPendingFrame;

            /// <summary>
            /// Shows a frame from a worker thread on the screen's own thread, since GDI+ under
            /// Mono fails when a worker swaps the image while the box paints. A frame that comes
            /// before the last one is shown takes its place; a frame that comes after Stop or
            /// Close is dropped, so the brand image stays.
            /// </summary>
            internal void ShowFrame(Image img)
            {
                lock (this)
                {
                    // When a frame is already waiting, a callback has already been posted and will
                    // pick up the newest frame.
                    bool bQueued = this.mPendingFrame != null;
                    // A frame replaced before it was shown is released.
                    if (bQueued)
                        this.mPendingFrame.Dispose();
                    // The newest frame always wins. Three frames arriving before one UI tick leave
                    // only the third to be shown.
                    this.mPendingFrame = img;
                    // Returning here keeps the UI queue at one posted callback per channel,
                    // however fast frames arrive.
                    if (bQueued)
                        return;
                }
                try
                {
                    // BeginInvoke posts without waiting, so the worker is not held by painting. It
                    // throws InvalidOperationException when the PictureBox has no window handle
                    // yet.
                    this.picScreen.BeginInvoke(new MethodInvoker(this.ShowPendingFrame));
                }
                catch (InvalidOperationException)
                {
                    lock (this)
                    {
                        // Clearing the slot makes the next frame post a callback again instead of
                        // waiting for one that was never queued.
                        this.mPendingFrame = null;
                    }
                    // Rethrown so that callers can sleep and skip or retry, as the sequence loop
                    // and ShowImage do.
                    throw;
                }
            }

            /// <summary>
            /// Runs on the UI thread through BeginInvoke. It takes the pending frame under the lock
            /// and then touches the control outside it.
            /// </summary>
            private void ShowPendingFrame()
            {
                Image img;
                lock (this)
                {
                    img = this.mPendingFrame;
                    this.mPendingFrame = null;
                }
                // A frame that arrives after Stop or Close is not drawn, so the brand image stays
                // on the screen.
                if (this.chState == ChannelStatus.Run || this.chState == ChannelStatus.Pause)
                {
                    // The frame shown before is released; the brand image is shared and stays.
                    Image imgShown = this.picScreen.Image;
                    // Assigning Image makes the PictureBox repaint, which also runs
                    // ScreenControl_Paint for the overlays.
                    this.picScreen.Image = img;
                    if (imgShown != null && imgShown != this.mBrandImage)
                        imgShown.Dispose();
                }
            }

            #region "States"
            public ChannelStatus ChannelState
            {
                get
                {
                    // Read without a lock. Threads may briefly see an older state while another
                    // thread changes it.
                    return this.chState;
                }
            }

            /// <summary>
            /// Channel's 影像畫面上顯示的商標圖片
            /// </summary>
            public Image BrandImage
            {
                get { return mBrandImage; }
                set
                {
                    // The reference is swapped under lock so that ShowPendingFrame compares
                    // against a consistent value.
                    lock (this)
                    {
                        this.mBrandImage = value;
                    }
                    // Assigned directly on the calling thread. Callers in this control invoke it
                    // during SetDivision and from property setters on the UI thread.
                    this.picScreen.Image = mBrandImage;
                }
            }

            /// <summary>
            /// The raw header bytes of the last accepted frame. Set from the header or the batch
            /// item.
            /// </summary>
            public Byte[] JPEGHeader
            {
                get { return this.bJPEGHeader; }
                set
                {
                    this.bJPEGHeader = value;
                }
            }

            /// <summary>
            /// 播放摄影機画面
            /// </summary>
            public bool Run()
            {
                //防止二次执行
                if (this.chState == ChannelStatus.Run)
                {
                    // A second Run on a running cell returns false and starts nothing.
                    return false;
                }

                // The mode is read now: per-channel thread, or the shared sequence worker.
                if (GetParent().UseMultiPlay)
                {
                    // Without a link there is nothing to fetch, so the cell stays in its current
                    // state.
                    if (this.mUri == null)
                        return false;

                    try
                    {
                        // A new thread is created unless the cell is paused with a live thread,
                        // which only needs waking. Example: Pause followed by Run resumes the same
                        // thread and connection.
                        if (this.chState != ChannelStatus.Pause || this.VideoThread == null || !this.VideoThread.IsAlive)
                        {
                            // Stop acts only while the state is Run or Pause. From Stop or Close
                            // it returns at once and the old thread reference is replaced.
                            if (VideoThread != null)
                            {
                                Stop();
                            }

                            // The worker loops until interrupted or until Uri becomes null.
                            VideoThread = new Thread(VideoThreadWorker);
                            VideoThread.IsBackground = true;
                            // Above-normal priority lets fetching keep up with the UI thread.
                            VideoThread.Priority = ThreadPriority.AboveNormal;
                            VideoThread.Name = "Channel VideoThread " + this.miChannelNO;

                            //设为串流状态
                            lock (this)
                            {
                                // The state is set before Start, so ChannelState already reads Run
                                // when Run returns.
                                this.chState = ChannelStatus.Run;
                            }
                            VideoThread.Start();
                        }
                        else
                        {
                            //设为串流状态
                            lock (this)
                            {
                                // Resuming only changes the state and signals. The thread and its
                                // request continue.
                                this.chState = ChannelStatus.Run;
                            }

                            // Wakes the worker from its pause wait. The auto-reset event lets
                            // exactly one wait through.
                            CompletePauseSignal.Set();
                        }

                        //刷新picScreen
                        this.ScreenControl.Refresh();
                    }
                    catch (System.Exception ex)
                    {
                        // Thread creation or Stop errors are reported and Run returns false. The
                        // state may already be Run by then.
                        System.Diagnostics.Debug.Assert(false, ex.Message);
                        
                        return false;
                    }
                }
                else
                {
                    //设为串流状态
                    lock (this)
                    {
                        // In sequence mode no thread belongs to the channel. Setting Run makes the
                        // shared worker start serving this cell.
                        this.chState = ChannelStatus.Run;
                    }

                    // The batch branch reads this Uri, so starting a cell points the batch fetch
                    // at its link.
                    GetParent().SequencePlayUri = this.Uri;
                    // Starts the shared worker if it is not alive. Otherwise the running worker
                    // picks the cell up on its next pass.
                    GetParent().SequencePlayTrigger(ChannelStatus.Run);

                    //刷新picScreen
                    this.ScreenControl.Refresh();
                }

                return true;
            }

            /// <summary>
            /// 依給定條件播放摄影機画面
            /// </summary>
            public bool Run(bool ExcludeStop, bool ExcludePause)
            {
                // A skipped cell counts as success, so the result is false only when Run itself
                // fails.
                bool bSuccess = true;

                // The empty branches skip the cell. Example: ExcludeStop with state Stop returns
                // true and nothing runs.
                if (ExcludeStop && this.chState == ChannelStatus.Stop)
                {

                }
                else if (ExcludePause && this.chState == ChannelStatus.Pause)
                {

                }
                else
                {
                    // Otherwise this is plain Run, including its refusal for a cell that is
                    // already running.
                    bSuccess = this.Run();
                }

                return bSuccess;
            }

            /// <summary>
            /// 暫停播放摄影機画面
            /// </summary>
            public bool Pause()
            {
                // Only a running cell can pause. Any other state returns false.
                if (this.chState != ChannelStatus.Run)
                    return false;
                
                if (GetParent().UseMultiPlay)
                {
                    // In thread mode a cell whose worker has not built a request yet cannot pause.
                    if (this.dvrReq == null)
                        return false;
                }

                //设为串流状态
                lock (this)
                {
                    // The worker sees Pause after its current WaitRequest returns and then waits
                    // on CompletePauseSignal.
                    this.chState = ChannelStatus.Pause;
                }

                // In sequence mode the shared worker is interrupted only when no other cell
                // remains in Run.
                if (!GetParent().UseMultiPlay)
                    GetParent().SequencePlayTrigger(ChannelStatus.Pause);

                return true;
            }

            /// <summary>
            /// 停止播放摄影机画面
            /// </summary>
            public bool Stop()
            {
                try
                {
                    // Only Run or Pause cells can stop. Stopping twice returns false the second
                    // time.
                    if (this.chState != ChannelStatus.Run && this.chState != ChannelStatus.Pause)
                        return false;

                    if (GetParent().UseMultiPlay)
                    {
                        // Thread mode needs a request: a cell whose worker never connected returns
                        // false and keeps its state.
                        if (this.dvrReq == null)
                            return false;

                        //移除complete event
                        this.dvrReq.RemoveOnRequestComplete(new DVRNetCompleteCallBack(dvrReq_RequestComplete));

                        // Interrupts and waits one second at a time until the thread ends. The
                        // caller, often the UI thread, is blocked meanwhile.
                        while(this.VideoThread.IsAlive)
                        {
                            // A worker paused on CompletePauseSignal is woken by the interrupt as
                            // well, since the wait throws ThreadInterruptedException.
                            this.VideoThread.Interrupt();
                            this.VideoThread.Join(1000);
                        }
                    }

                    //设为串流状态
                    lock (this)
                    {
                        // Set after the thread has ended, so frames already queued are dropped by
                        // ShowPendingFrame's state check.
                        this.chState = ChannelStatus.Stop;
                    }

                    // In sequence mode the shared worker is told to stop if this was the last
                    // running cell.
                    if(!GetParent().UseMultiPlay)
                        GetParent().SequencePlayTrigger(ChannelStatus.Stop);

                    // The brand image replaces the last frame directly. The replaced frame is not
                    // disposed here.
                    this.ScreenControl.Image = this.mBrandImage;
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Debug.Assert(false, ex.Message);
                    
                    // Errors are reported and false is returned. The state then stays as it was
                    // before the call.
                    return false;
                }

                return true;
            }

            /// <summary>
            /// 關閉,閒置該Channel
            /// </summary>
            public bool Close()
            {
                // The result of Stop is ignored. The cell is cleared and marked Close even when it
                // was not running.
                this.Stop();
                // Clearing the link ends any worker that is still looping, because
                // VideoThreadWorker leaves when Uri is null.
                this.Uri = null;
                this.RealChannelID = 0;

                // Empty title and time make Paint draw no time text. The label is skipped because
                // RealChannelID is now 0.
                this.ChannelTitle = "";
                this.ImageRecordTime = "";

                //設為關閉狀態
                lock (this)
                {
                    // Set after Stop's own state change, so the final state is always Close.
                    this.chState = ChannelStatus.Close;
                }

                // Close also counts as "not running" for the shared worker's stop check.
                if (!GetParent().UseMultiPlay)
                    GetParent().SequencePlayTrigger(ChannelStatus.Close);

                return true;
            }
            #endregion

            #region "Run Thread event"

            /// <summary>
            /// Thread for Get Image
            /// </summary>
            private void VideoThreadWorker()
            {
                // Each pass builds a fresh request, registers dvrReq_RequestComplete and waits on
                // it. Frames reach the screen through the completion handler, not through a return
                // value.
                string s;

                bool bKeepRunning = true;
                while (bKeepRunning)
                {
                    try
                    {
                        // A null Uri, set by Close, ends the loop cleanly without an exception.
                        if (this.mUri == null)
                            break;

                        //*先建立與影像伺服器的連線
                        dvrReq = new DVRNetRequest(this.mUri.Host, this.mUri.Port, GetParent().m_WebProxy);
                        // Each pass builds a new request object from the current Uri and the
                        // monitor's proxy.
                        dvrReq.Timeout = this.miTimeOut;
                        dvrReq.SpecifiedRespType = "image/jpeg";
                        // The completion handler is what parses and shows frames. Stop removes it
                        // before interrupting the thread.
                        dvrReq.AddOnRequestComplete(new DVRNetCompleteCallBack(dvrReq_RequestComplete));
                        dvrReq.AbsolutePath = this.mUri.AbsolutePath;
                        
                        
                        //*由串流不停的讀取分格中的訊息,並轉譯為影像在畫面上顯示
                        s = dvrReq.WaitRequest(this.mUri.AbsolutePath, this.mUri.Query);
                        // A non-empty result is an error message. It is reported for this cell and
                        // followed by a 200 ms pause before the next attempt.
                        if (s != "")
                        {
                            GetParent().OnConnectFail(this, s);
                            Thread.Sleep(200);
                        }

                        //** 暫停時, Channel會喚醒Thread , 由Thread本身睡眠代替暫停
                        if (chState == ChannelStatus.Pause)
                            CompletePauseSignal.WaitOne();

                        //单台模式退出循环
                        if (!GetParent().UseMultiPlay)
                            bKeepRunning = false;

                        // A short pause between requests keeps the loop from reconnecting as fast
                        // as possible.
                        Thread.Sleep(23);
                    }
                    catch (System.Threading.ThreadInterruptedException ex)
                    {
                        System.Diagnostics.Debug.Assert(false, ex.Message);

                        // The handler is removed before the abort, so nothing reaches ShowImage
                        // from the aborted request.
                        dvrReq.RemoveOnRequestComplete(new DVRNetCompleteCallBack(dvrReq_RequestComplete));
                        try
                        {
                            if (dvrReq != null)
                                dvrReq.AbortRequest();
                        }
                        catch { }
                        // An interrupt, sent by Stop, is the normal way out of the loop.
                        bKeepRunning = false;
                    }
                    catch (System.Exception ex)
                    {
                        System.Diagnostics.Debug.Assert(false, ex.Message);

                        // Other failures are retried after 200 ms on a new request.
                        Thread.Sleep(200);
                    }
                }
            }

            /// <summary>
            /// Complete Event for DvrReq
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void dvrReq_RequestComplete(object sender, DVRNetCompleteEventArgs e)
            {
                try
                {
                    // Only successful completions that carry data in memory are processed. Other
                    // completions are ignored.
                    if (e.IsSuccess && e.ReceviceDataType == DVRNetCompleteEventArgs.DataType.Memory)
                    {
                        System.IO.MemoryStream msJpegBuffer = e.Data.ReceviceMemory;

                        // A success without a buffer is ignored.
                        if (msJpegBuffer == null)
                            return;

                        // ShowImage runs on whatever thread raised the completion and does the
                        // header work there.
                        ShowImage(msJpegBuffer);
                    }
                }
                catch (System.Exception ex)
                {
                    // Exceptions stay inside the callback so that the request layer is not
                    // affected.
                    System.Diagnostics.Debug.Assert(false, ex.Message);
                }
            }

            /// <summary>
            /// 顯示特定影像串流的一個影格
            /// </summary>
            /// <param name="strUri"></param>
            public bool GetImageOnce(string strUri)
            {
                //*使用串流的連線-建立與影像伺服器的連線
                //create one time connection
                bool bSucc = false;
                // Fetches one frame and validates it. The result says whether the header status
                // and length are acceptable.
                try
                {
                    Uri ResRequestUri = new Uri(strUri);
                    // This local request shadows the dvrReq field, so Pause and Stop cannot see or
                    // abort it.
                    DVRNetRequest dvrReq = new DVRNetRequest(ResRequestUri.Host, ResRequestUri.Port, GetParent().m_WebProxy);

                    //*與影像伺服器的聯繫時間
                    dvrReq.Timeout = this.miTimeOut;
                    dvrReq.AbsolutePath = ResRequestUri.AbsolutePath;
                    dvrReq.SpecifiedRespType = "image/jpeg";
                    dvrReq.AddOnRequestComplete(new DVRNetCompleteCallBack(dvrReq_RequestComplete));

                    //*由串流不停的讀取分格中的訊息,並轉譯為影像在畫面上顯示
                    System.IO.MemoryStream mStream = null;
                    // The out overload returns the frame bytes in mStream. An empty or blank
                    // string means success.
                    string errString = dvrReq.WaitRequest(ResRequestUri.AbsolutePath, ResRequestUri.Query, out mStream);
                    if (errString.Trim() != "")
                    {
                        // A connection error is reported through ConnectFail, and bSucc stays
                        // false.
                        GetParent().OnConnectFail(this, errString);
                        Thread.Sleep(200);
                    }
                    else
                    {
                        // Success without data returns false.
                        if (mStream == null)
                            return false;

                        //perform ijpeg data
                        IJpeg_Header ijh = GetParent().GetIJpeg_HeaderInstance(GetParent().TargetMachineCode);

                        // No parser for the current code means the frame cannot be judged, so the
                        // result is false.
                        if (ijh == null)
                            return false;

                        // The parser refused the data, so the result is false.
                        if (!ijh.SetData(mStream))
                            return false;

                        // Accepted only when the status is neither None nor Bad and the declared
                        // length equals the bytes received, the same test the display paths use.
                        if (ijh.Status != ImageStatus.None &&
                            ijh.Status != ImageStatus.Bad &&
                            ijh.Length == mStream.Length)
                            bSucc = true;
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.Assert(false, ex.Message);
                    return false;
                }

                // False for every rejected or failed case, true only for a frame that passed the
                // checks above.
                return bSucc;
            }

            /// <summary>
            /// 顯示特定影像串流的一個影格,並返回該影像
            /// </summary>
            /// <param name="strUri"></param>
            /// <param name="RecordTime"></param>
            /// <param name="CopyImage"></param>
            public bool GetImageOnce(string strUri, out System.DateTime RecordTime, out Bitmap CopyImage)
            {
                //*使用串流的連線-建立與影像伺服器的連線
                //create one time connection
                bool bSucc = false;
                // The defaults returned on failure are DateTime.MinValue and no image.
                RecordTime = System.DateTime.MinValue;
                CopyImage = null;

                try
                {
                    Uri ResRequestUri = new Uri(strUri);
                    DVRNetRequest dvrReq = new DVRNetRequest(ResRequestUri.Host, ResRequestUri.Port, GetParent().m_WebProxy);

                    //*與影像伺服器的聯繫時間
                    dvrReq.Timeout = this.miTimeOut;
                    dvrReq.SpecifiedRespType = "image/jpeg";
                    dvrReq.AbsolutePath = ResRequestUri.AbsolutePath;
                    dvrReq.AddOnRequestComplete(new DVRNetCompleteCallBack(dvrReq_RequestComplete));

                    //*由串流不停的讀取分格中的訊息,並轉譯為影像在畫面上顯示
                    System.IO.MemoryStream mStream;
                    // Blocks until the frame arrives or the request fails.
                    string errString = dvrReq.WaitRequest(ResRequestUri.AbsolutePath, ResRequestUri.Query, out mStream);
                    if (errString.Trim() != "")
                    {
                        GetParent().OnConnectFail(this, errString);
                        Thread.Sleep(200);
                    }
                    else
                    {
                        // Success without data returns false with the defaults.
                        if (mStream == null)
                            return false;

                        //perform ijpeg data
                        IJpeg_Header ijh = GetParent().GetIJpeg_HeaderInstance(GetParent().TargetMachineCode);

                        if (ijh == null)
                            return false;

                        // The parser refused the data, so the defaults are returned.
                        if (!ijh.SetData(mStream))
                            return false;

                        // Same acceptance rule as the display paths. Only then are the time and
                        // the image returned.
                        if (ijh.Status != ImageStatus.None &&
                            ijh.Status != ImageStatus.Bad &&
                            ijh.Length == mStream.Length)
                        {
                            // The frame's recorded time as decoded by the header parser.
                            RecordTime = ijh.DateAndTime;
                            // The stream stays open: GDI+ reads lazily from the source stream
                            // of the bitmap for as long as it lives.
                            CopyImage = new Bitmap(mStream);
                            bSucc = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.Assert(false, ex.Message);
                    
                    // Any failure returns false. CopyImage may already hold a bitmap if the
                    // failure came after it was built.
                    return false;
                }

                return bSucc;
            }

            /// <summary>
            /// 顯示影像
            /// </summary>
            /// <param name="memStream"></param>
            protected virtual void ShowImage(System.IO.MemoryStream memStream)
            {
                // The thread-mode counterpart of the polling loop's frame handling. It decodes the
                // header, updates flags, raises events and queues the bitmap, using ChannelNO for
                // the flag slot and returning where the loop would move on.
                try
                {
                    //perform ijpeg data
                    IJpeg_Header ijh = GetParent().GetIJpeg_HeaderInstance(GetParent().TargetMachineCode);

                    // Unknown code: the frame is dropped without a state change.
                    if (ijh == null)
                        return;

                    // A refused frame is dropped. Nothing is drawn and no event fires.
                    if (!ijh.SetData(memStream))
                        return;

                    // GifIsPic frames skip the header section and go straight to the bitmap, as in
                    // the polling loop.
                    if (!ijh.GifIsPic)
                    {

                        // The baselines are read from the parent's monitor-wide fields, which
                        // other channels may move between frames.
                        ImgWorkStatus oldImgWorkState = GetParent().MonitorWorkState, newImgWorkState = ImgWorkStatus.None;
                        ImgRecordState oldImgRecWorkState = GetParent().MonitorRecWorkState, newImgRecWorkState = ImgRecordState.NoRecord;
                        ImgSensorAlarmState oldImgSensorAlarmState = GetParent().MonitorSensorAlarmWorkState, newImgSensorAlarmState = ImgSensorAlarmState.NoSensorAlarm;
                        ImgMotionAlarmState oldImgMotionAlarmState = GetParent().MonitorMotionAlarmWorkState, newImgMotionAlarmState = ImgMotionAlarmState.NoMotion;
                        ImgDiskFullState oldImgDiskFullState = GetParent().MonitorDiskFullWorkState, newImgDiskFullState = ImgDiskFullState.NoDiskFull;
                        ImgDiskErrorState oldImgDiskErrorState = GetParent().MonitorDiskErrorWorkState, newImgDiskErrorState = ImgDiskErrorState.NoDiskError;
                        Byte oldImgVlossState = GetParent().MonitorVlossWorkState, newImgVlossState = 0x00;

                        // Paused takes precedence over Playing, and neither flag means Live.
                        if (ijh.Paused)
                            newImgWorkState = ImgWorkStatus.Pause;
                        else if (ijh.Playing)
                            newImgWorkState = ImgWorkStatus.Play;
                        else
                            newImgWorkState = ImgWorkStatus.Live;

                        if (ijh.Recording)
                            newImgRecWorkState = ImgRecordState.Recording;

                        if (ijh.MotionAlarm)
                            newImgMotionAlarmState = ImgMotionAlarmState.Motioning;

                        if (ijh.SensorAlarm)
                            newImgSensorAlarmState = ImgSensorAlarmState.SensorAlarming;

                        if (ijh.IsDiskFull)
                            newImgDiskFullState = ImgDiskFullState.DiskFulled;

                        // Values 0 through 7 map onto the disk-error enum in order. Other values
                        // keep NoDiskError.
                        if (ijh.IsDiskError == 0)
                            newImgDiskErrorState = ImgDiskErrorState.NoDiskError;
                        else if (ijh.IsDiskError == 1)
                            newImgDiskErrorState = ImgDiskErrorState.DiskError1;
                        else if (ijh.IsDiskError == 2)
                            newImgDiskErrorState = ImgDiskErrorState.DiskError2;
                        else if (ijh.IsDiskError == 3)
                            newImgDiskErrorState = ImgDiskErrorState.DiskError12;
                        else if (ijh.IsDiskError == 4)
                            newImgDiskErrorState = ImgDiskErrorState.DiskError3;
                        else if (ijh.IsDiskError == 5)
                            newImgDiskErrorState = ImgDiskErrorState.DiskError13;
                        else if (ijh.IsDiskError == 6)
                            newImgDiskErrorState = ImgDiskErrorState.DiskError23;
                        else if (ijh.IsDiskError == 7)
                            newImgDiskErrorState = ImgDiskErrorState.DiskError123;

                        // The flag rules match the polling loop: all 16 slots for MCODE_3024,
                        // otherwise slot ChannelNO - 1.
                        if (newImgSensorAlarmState == ImgSensorAlarmState.SensorAlarming)
                        {
                            if (GetParent().TargetMachineCode == MCODE_3024)
                            {
                                GetParent().setAllChannelsAlarmSoundSensor(true);
                            }
                            else
                            {
                                // This channel's slot. Cell 1 writes index 0.
                                GetParent().mImgChannelsSensorAlarmState[this.ChannelNO - 1] = true;
                            }
                        }
                        else
                        {
                            if (GetParent().TargetMachineCode == MCODE_3024)
                            {
                                GetParent().setAllChannelsAlarmSoundSensor(false);
                            }
                            else
                            {
                                GetParent().mImgChannelsSensorAlarmState[this.ChannelNO - 1] = false;
                            }
                        }

                        if (newImgMotionAlarmState == ImgMotionAlarmState.Motioning)
                        {
                            if (GetParent().TargetMachineCode == MCODE_3024)
                            {
                                GetParent().setAllChannelsAlarmSoundMotion(true);
                            }
                            else
                            {
                                GetParent().mImgChannelsMotionAlarmState[this.ChannelNO - 1] = true;
                            }
                        }
                        else
                        {
                            if (GetParent().TargetMachineCode == MCODE_3024)
                            {
                                GetParent().setAllChannelsAlarmSoundMotion(false);
                            }
                            else
                            {
                                GetParent().mImgChannelsMotionAlarmState[this.ChannelNO - 1] = false;
                            }
                        }

                        // Disk events fire only for the three codes that share JpegHeader3016.
                        if (GetParent().TargetMachineCode == MCODE_3016 || GetParent().TargetMachineCode == MCODE_3009 || GetParent().TargetMachineCode == MCODE_3004)
                        {
                            if (newImgDiskFullState != oldImgDiskFullState)
                                GetParent().OnWorkStateDiskFullChanged(oldImgDiskFullState, newImgDiskFullState);
                            if (newImgDiskErrorState != oldImgDiskErrorState)
                                GetParent().OnWorkStateDiskErrorChanged(oldImgDiskErrorState, newImgDiskErrorState);
                        }

                        // MCODE_3024 reads the vloss byte and raises vloss, sensor and motion
                        // changes against the monitor-wide baselines.
                        if (GetParent().TargetMachineCode == MCODE_3024)
                        {
                            // The whole frame is copied to read one byte. Frames under 41 bytes
                            // throw, and the outer catch drops the frame.
                            byte[] mSrc = memStream.ToArray();

                            // The byte at offset 40 is taken as the vloss value for this code.
                            newImgVlossState = mSrc[40];

                            if (newImgVlossState != oldImgVlossState)
                                GetParent().OnWorkStateVlossChanged(this, oldImgVlossState, newImgVlossState);
                            if (newImgSensorAlarmState != oldImgSensorAlarmState)
                                GetParent().OnWorkStateSensorAlarmChanged(this, oldImgSensorAlarmState, newImgSensorAlarmState, newImgWorkState);
                            if (newImgMotionAlarmState != oldImgMotionAlarmState)
                                GetParent().OnWorkStateMotionAlarmChanged(this, oldImgMotionAlarmState, newImgMotionAlarmState, newImgWorkState);
                        }

                        if (newImgMotionAlarmState != oldImgMotionAlarmState && GetParent().TargetMachineCode == MCODE_3024)
                            GetParent().OnWorkStateNotifyIconMotionAlarmChanged(this, oldImgMotionAlarmState, newImgMotionAlarmState, "1");
                        // For other codes the notice fires when this channel's own motion state
                        // flips, and the baseline is updated first.
                        if(newImgMotionAlarmState != this.lastMotionState && GetParent().TargetMachineCode != MCODE_3024)
                        {
                            // Updated even without a listener, so the next frame compares with
                            // this frame's value.
                            this.lastMotionState = newImgMotionAlarmState;
                            GetParent().OnWorkStateNotifyIconMotionAlarmChanged(this, oldImgMotionAlarmState, newImgMotionAlarmState, "2");
                        }
                        if (newImgSensorAlarmState != oldImgSensorAlarmState && GetParent().TargetMachineCode == MCODE_3024)
                            GetParent().OnWorkStateNotifyIconSensorAlarmChanged(this, oldImgSensorAlarmState, newImgSensorAlarmState, "1");
                        // The sensor notice follows the same per-channel rule.
                        if(newImgSensorAlarmState != this.lastSensorState && GetParent().TargetMachineCode != MCODE_3024)
                        {
                            this.lastSensorState = newImgSensorAlarmState;
                            GetParent().OnWorkStateNotifyIconSensorAlarmChanged(this, oldImgSensorAlarmState, newImgSensorAlarmState, "2");
                        }

                        // The record change is raised before the work-state change, in the same
                        // order as the polling loop.
                        if (newImgRecWorkState != oldImgRecWorkState)
                            GetParent().OnWorkStateRecChanged(this, oldImgRecWorkState, newImgRecWorkState, newImgWorkState);

                        if (newImgWorkState != oldImgWorkState)
                            GetParent().OnWorkStateChanged(this, oldImgWorkState, newImgWorkState);

                        // End markers are raised before the validity check, so they are reported
                        // even for frames then rejected.
                        if (ijh.Status == ImageStatus.EOF)
                            GetParent().OnToEndHappened(this, "EOF");
                        else if (ijh.Status == ImageStatus.TOP)
                            GetParent().OnToEndHappened(this, "TOP");

                        //process read image status
                        if (ijh.Status == ImageStatus.None || ijh.Status == ImageStatus.Bad
                            || ijh.Length != memStream.Length)
                            return;

                        // The play rate is compared only for frames that passed the status and
                        // length checks.
                        short oldPlayRate = GetParent().MonitorPlayRate, newPlayRate = ijh.PlayRate;
                        if (oldPlayRate != newPlayRate)
                            GetParent().OnPlayRateChanged(this, oldPlayRate, newPlayRate, newImgWorkState);

                        try
                        {
                            // Icons show only for live frames. Playback and pause force them off.
                            if (newImgWorkState == ImgWorkStatus.Live)
                            {
                                this.ImageAlarmEnable = ijh.SensorAlarm;
                                this.ImageMotionEnable = ijh.MotionAlarm;
                            }
                            else
                            {
                                this.ImageAlarmEnable = false;
                                this.ImageMotionEnable = false;
                            }

                            this.ImageRecordTime = "";
                            // DisplayRecordData 0 means month-first and any other value day-first.
                            if (GetParent().DisplayRecordData == 0)
                                {
                                    this.ImageRecordTime = ijh.DateAndTime.ToString("MM/dd/yyyy HH:mm:ss");
                                }
                                else
                                {
                                    this.ImageRecordTime = ijh.DateAndTime.ToString("dd/MM/yyyy HH:mm:ss");
                                }
                        }
                        catch
                        {
                            // The placeholder used when the header's time cannot be read or
                            // formatted.
                            this.ImageRecordTime = "0000/00/00 00:00:00";
                        }

                        // The header bytes are kept for callers that read JPEGHeader.
                        this.JPEGHeader = ijh.JPEGHeader;
                    }

                    // The stream stays open, because GDI+ reads it for as long as the bitmap is
                    // drawn.
                    System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(memStream);


                    //update image onto monitor's screen
                    try
                    {
                        // Queues the frame for the UI thread. A newer frame may replace it before
                        // it is drawn.
                        this.ShowFrame(bmp);
                    }
                    catch (InvalidOperationException ex)
                    {
                        System.Diagnostics.Debug.Assert(false, ex.Message);
                        
                        // On failure the frame is skipped after a 300 ms pause and not counted.
                        Thread.Sleep(300);
                        return;
                    }
                    // Counted once it is queued, whether or not the UI thread later draws it.
                    GetParent().AddPicCount();
                }
                catch (Exception ex)
                {
                    // Any other failure drops the frame and leaves the channel state as it was.
                    System.Diagnostics.Debug.Assert(false, ex.Message);
                }
            }


            #region draw data
            /// <summary>
            /// Draws the channel label, the record time and the alarm icons on top of the
            /// PictureBox image on every repaint, taking colours, fonts and sizes from the parent
            /// monitor.
            /// </summary>
            public void ScreenControl_Paint(object sender, PaintEventArgs e)
            {
                try
                {
                    PictureBox pb = sender as PictureBox;

                    // The handler is attached only to this channel's screen, but a non-PictureBox
                    // sender is ignored.
                    if (pb == null)
                        return;

                    Graphics graphics = e.Graphics;
                    // One StringFormat is shared by both text measurements and paths in this
                    // paint.
                    StringFormat stringFormat = new StringFormat();



                    //顯示左下角Channel顯示字串
                    DisplayChannelMode dcm = GetParent().DisplayCHMode;
                    // DisplayChannelMode.None turns the label off entirely.
                    if (dcm != DisplayChannelMode.None)
                    {
                        // An unassigned cell, RealChannelID 0, gets no label even when the mode
                        // asks for one.
                        if (this.RealChannelID == 0)
                        { }
                        else
                        {
                            string strDCString = "";

                            // Example: ID 3 and title "Gate" give "CH 3" in RealChannelID mode,
                            // "Gate" in title mode and "3: Gate" in All mode.
                            switch (dcm)
                            {
                                case DisplayChannelMode.RealChannelID:
                                    strDCString = "CH " + this.RealChannelID.ToString();
                                    break;
                                case DisplayChannelMode.ChannelTitle:
                                    strDCString = this.ChannelTitle;
                                    break;
                                case DisplayChannelMode.All:
                                    strDCString = this.RealChannelID.ToString() + ": " + this.ChannelTitle;
                                    break;
                            }

                            // Font size comes from the parent's per-layout field, so labels shrink
                            // in dense grids.
                            Font fontChNo = new Font(GetParent().DisplayCHFontFamily, GetParent().mfDisplayCHFontSize);//API
                            // Measured with the screen width as limit, so the height covers
                            // wrapped lines.
                            SizeF stringSize = graphics.MeasureString(strDCString, fontChNo, pb.Width, stringFormat);

                            SolidBrush sbChFill = new SolidBrush(GetParent().DisplayCHColor);//API
                            // The text sits near the bottom edge, lifted by three quarters of its
                            // measured height. With a 158 px screen and 20 px text, y is 158 - 20
                            // + 5 = 143.
                            PointF pf = new PointF(5.0F, pb.Height - stringSize.Height + stringSize.Height / 4);
                            System.Drawing.Drawing2D.GraphicsPath sPathText = new System.Drawing.Drawing2D.GraphicsPath();
                            // Converting the text to a path allows a filled body and a separate
                            // outline.
                            sPathText.AddString(strDCString, fontChNo.FontFamily, (int)fontChNo.Style,
                                fontChNo.Size, pf, stringFormat);

                            // Fill first, then the outline over it, so the border colour stays
                            // visible on the edges.
                            graphics.FillPath(sbChFill, sPathText);
                            Pen penChBorder = new Pen(GetParent().DisplayCHBorderColor);
                            graphics.DrawPath(penChBorder, sPathText);//API
                            // Pen, path, brush and font are created per paint and disposed here.
                            penChBorder.Dispose();
                            sPathText.Dispose();
                            sbChFill.Dispose();
                            fontChNo.Dispose();
                        }
                    }

                    //顯示右下角記錄時間
                    if (GetParent().DisplayRecordTime && this.ImageRecordTime != "")
                    {
                        // The time uses its own font family and the same per-layout size.
                        Font fontRTime = new Font(GetParent().DisplayRTFontFamily, GetParent().mfDisplayRTFontSize);//API
                        SizeF stringSize = graphics.MeasureString(this.ImageRecordTime, fontRTime, pb.Width, stringFormat);

                        SolidBrush sbRTFill = new SolidBrush(GetParent().DisplayRTColor);//API

                        // The time is drawn at point (5, 2), near the top-left of the screen.
                        PointF pf = new PointF(5.0F, 2.0F);
                        System.Drawing.Drawing2D.GraphicsPath sPathText = new System.Drawing.Drawing2D.GraphicsPath();
                        sPathText.AddString(this.ImageRecordTime, fontRTime.FontFamily, (int)fontRTime.Style,
                            fontRTime.Size, pf, stringFormat);

                        // Fill then outline, as for the label.
                        graphics.FillPath(sbRTFill, sPathText);
                        Pen penRTBorder = new Pen(GetParent().DisplayRTBorderColor);
                        graphics.DrawPath(penRTBorder, sPathText);//API
                        penRTBorder.Dispose();
                        sPathText.Dispose();
                        sbRTFill.Dispose();
                        fontRTime.Dispose();
                    }


                    //顯示Alarm與Motion狀態
                    int iXLocation = this.ScreenControl.Width - 30;//圖片位置,由大而小依序為Alarm,Motion
                    // Icons are drawn only for the three codes that share JpegHeader3016.
                    if (GetParent().TargetMachineCode == MCODE_3016 || GetParent().TargetMachineCode == MCODE_3009 || GetParent().TargetMachineCode == MCODE_3004)
                    {
                        // The alarm icon takes the rightmost slot, 30 px in from the right edge.
                        // With a 158 px screen it sits at x = 128.
                        if (this.ImageAlarmEnable)
                        {
                            string strIconPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "stateGif") + Path.DirectorySeparatorChar;
                            // The icon file is loaded from the stateGif folder beside the
                            // executable on every paint. A missing file throws and ends this paint
                            // through the catch.
                            Image imageTemp = Image.FromFile(strIconPath + "AlarmOnPic.gif");
                            graphics.DrawImage(imageTemp, new PointF(iXLocation, 2));
                            // Disposed right after drawing, since it is loaded again on the next
                            // paint.
                            imageTemp.Dispose();
                            // The next icon moves one 30 px slot left, so motion lands at x = 98
                            // in the example.
                            iXLocation -= 30;
                        }

                        // Without an alarm icon the motion icon takes the rightmost slot instead.
                        if (this.ImageMotionEnable)
                        {
                            string strIconPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "stateGif") + Path.DirectorySeparatorChar;
                            Image imageTemp = Image.FromFile(strIconPath + "MotionOnPic.gif");
                            graphics.DrawImage(imageTemp, new PointF(iXLocation, 2));
                            imageTemp.Dispose();
                        }
                    }
                    // Reached only when nothing above threw.
                    stringFormat.Dispose();
                }
                catch (System.Exception ex) 
                {
                    // Paint errors are reported and the overlay is skipped for this repaint. The
                    // image itself is already drawn.
                    System.Diagnostics.Debug.Assert(false, ex.Message);
                }//end of big try
            }
            #endregion
            #endregion
        }
        #endregion
        #endregion

        #region "ChannelsCollection Class" 

        /// <summary>
        /// 在DivisionMonitor容器內的Channel 管理集合
        /// </summary>
        public class ChannelsCollection : System.Collections.IEnumerable
        {
            /// <summary>
            /// Backing list in cell order, so list index 0 is cell 1. Channels are only ever added;
            /// none is removed.
            /// </summary>
            private System.Collections.ArrayList maChannels = new System.Collections.ArrayList();

            /// <summary>
            /// 建構元
            /// </summary>
            public ChannelsCollection() { }

            /// <summary>
            /// 設定/取得集合內的Channel 物件
            /// </summary>
            /// <param name="ChannelNumber">集合內的編號,從1開始</param>
            /// <returns>集合內的Channel 物件</returns>
            public Channel this[int ChannelNumber]
            {
                get
                {
                    // The indexer is 1-based. Zero, negatives and numbers above Count return null
                    // instead of throwing.
                    if (ChannelNumber > maChannels.Count | ChannelNumber <= 0)
                        return null;
                        
                    // Cell n is stored at list index n - 1.
                    return (Channel)maChannels[ChannelNumber - 1];
                }
            }

            /// <summary>
            /// 增加集合內的Channel 物件
            /// </summary>
            /// <param name="newChannel">新的Channel 元件</param>
            public bool Add(Channel newChannel)
            {
                // Null is refused with false, so the collection never holds null entries.
                if (newChannel != null)
                {
                    this.maChannels.Add(newChannel);
                    return true;
                }

                return false;
            }

            /// <summary>
            /// 目前集合內的Channel 數量
            /// </summary>
            public int Count
            {
                // The number of cells in the current layout, equal to the mode's value after
                // SetDivision.
                get { return this.maChannels.Count; }
            }

            /// <summary>
            /// 目前集合內有影像連線的Channel 數量
            /// </summary>
            public int LinkCount
            {
                // Counts cells that have a link, whatever their state.
                get
                {
                    int count = 0;

                    foreach (Channel currCh in this.maChannels)
                    {
                       if(currCh.Uri !=null)
                           count++;
                    }

                    return count;
                }
            }

            /// <summary>
            /// 目前集合內Channel 處於Run State 的數量
            /// </summary>
            public int RunStateCount
            {
                // SequencePlayTrigger uses this count to decide whether the shared worker may
                // stop.
                get
                {
                    int count = 0;

                    foreach (Channel currCh in this.maChannels)
                    {
                        if (currCh.ChannelState == ChannelStatus.Run)
                            count++;
                    }

                    return count;
                }
            }

            /// <summary>
            /// 目前集合內Channel 處於Pause State 的數量
            /// </summary>
            public int PauseStateCount
            {
                // Counted on every read. Nothing is cached, so the result reflects the states at
                // that moment.
                get
                {
                    int count = 0;

                    foreach (Channel currCh in this.maChannels)
                    {
                        if (currCh.ChannelState == ChannelStatus.Pause)
                            count++;
                    }
                    return count;
                }
            }

            /// <summary>
            /// 目前集合內Channel 處於Stop State 的數量
            /// </summary>
            public int StopStateCount
            {
                get
                {
                    int count = 0;

                    foreach (Channel currCh in this.maChannels)
                    {
                        if (currCh.ChannelState == ChannelStatus.Stop)
                            count++;
                    }
                    return count;
                }
            }

            /// <summary>
            /// 目前集合內Channel 處於Close State 的數量
            /// </summary>
            public int CloseStateCount
            {
                // Cells in Close include those never assigned a link.
                get
                {
                    int count = 0;

                    foreach (Channel currCh in this.maChannels)
                    {
                        if (currCh.ChannelState == ChannelStatus.Close)
                            count++;
                    }
                    return count;
                }
            }

            /// <summary>
            /// 取得集合內的所有Channel 的現在Uri 陣列
            /// </summary>
            public Uri[] AllUri
            {
                get
                {
                    // Element i holds the Uri of cell i + 1, and null for unlinked cells.
                    Uri[] ary = new Uri[maChannels.Count];

                    for (int i = 0; i < maChannels.Count; i++)
                    {
                        ary[i] = ((Channel)maChannels[i]).Uri;
                    }

                    return ary;
                }
            }

            /// <summary>
            /// 取得集合內的所有Channel 的RealChannelID陣列
            /// </summary>
            public int[] AllRealChannelID
            {
                get
                {
                    // Element i holds the RealChannelID of cell i + 1, and 0 for unassigned cells.
                    int[] ary = new int[maChannels.Count];

                    for (int i = 0; i < maChannels.Count; i++)
                    {
                        ary[i] = ((Channel)maChannels[i]).RealChannelID;
                    }

                    return ary;
                }
            }

            /// <summary>
            /// 取得集合內的所有Channel 的物件列舉器
            /// </summary>
            /// <returns>集合內的Channel 物件列舉器</returns>
            public System.Collections.IEnumerator GetEnumerator()
            {
                // A new enumerator per call, so nested or repeated foreach loops do not share a
                // position.
                return new ChannelsEnumerator(this);
            }

            /// <summary>
            /// 在DivisionMonitor的集合內的Channel 列舉器
            /// </summary>
            private class ChannelsEnumerator : System.Collections.IEnumerator
            {
                /// <summary>
                /// Starts at 0. MoveNext increments it before Current reads it, so it lines up with
                /// the 1-based indexer.
                /// </summary>
                private int channelNo = 0;
                /// <summary>
                /// Count is read live on each MoveNext, so the enumerator follows the collection it
                /// was made from.
                /// </summary>
                private ChannelsCollection chc;

                /// <summary>
                /// Keeps the collection that created it. A grid rebuilt later uses a different
                /// collection, which this enumerator does not see.
                /// </summary>
                public ChannelsEnumerator(ChannelsCollection chc)
                {
                    this.chc = chc;
                }

                /// <summary>
                /// Example with Count 4: MoveNext returns true four times, leaving channelNo at 1,
                /// 2, 3 and 4, then returns false.
                /// </summary>
                public bool MoveNext()
                {
                    // The bound is checked before the increment, so the last valid position is
                    // Count.
                    if (channelNo < chc.Count)
                    {
                        channelNo++;
                        return true;
                    }
                    else
                        return false;
                }

                /// <summary>
                /// Returns to the state before the first MoveNext.
                /// </summary>
                public void Reset()
                {
                    channelNo = 0;
                }

                /// <summary>
                /// Read through the collection's indexer, which returns null for any position
                /// outside 1 to Count.
                /// </summary>
                public object Current
                {
                    // Before the first MoveNext the position is 0, so Current returns null instead
                    // of throwing.
                    get { return chc[channelNo]; }
                }
            }
        }
        #endregion
    }
}

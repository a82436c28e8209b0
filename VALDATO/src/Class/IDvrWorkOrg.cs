/*
 * Defines the contract for controlling a networked recording device reached by IP address, port,
 * optional web proxy and DNS name, covering session login and logout, playback with pause,
 * forward, rewind and stepping, recording, and per-channel state. Status enums alongside describe
 * the device's work, record, motion, sensor, disk-full and disk-error conditions. Several
 * operations come in two forms: a synchronous one that returns its result, and a void one that
 * delivers its result later through a DVRWorkCallBack as an untyped object.
 */
using System.Net;


namespace VALDATO.Class
{
    public delegate void DVRWorkCallBack(object obj);

    /// <summary>
    /// Values are implicit and sequential from 0, so the names list disk combinations rather than
    /// bit flags; for example DiskError12 is 4, not 1|2, which would equal DiskError3.
    /// </summary>
    public enum DvrDiskErrorStatus
    {
        NoDiskError,
        DiskError1,
        DiskError2,
        DiskError3,
        DiskError12,
        DiskError23,
        DiskError13,
        DiskError123
    }

    public enum DvrDiskFullStatus
    {
        NoDiskFull,
        DiskFulled
    }

    public enum DvrMotionAlarmStatus
    {
        NoMotion,
        Motioning
    }

    public enum DvrRecordStatus
    {
        NoRecord,
        Recording
    }

    public enum DvrSensorAlarmStatus
    {
        NoSensorAlarm,
        SensorAlarming
    }

    /// <summary>
    /// Implicit values run from None = 0 to DVRPlay = 4.
    /// </summary>
    public enum DvrWorkStatus
    {
        None,
        Live,
        Play,
        Pause,
        DVRPlay
    }

    public enum PlayStatus
    {
        None,
        Normal,
        Forward,
        Reward
    }

    public interface IDvrWorkOrg
    {
        /// <summary>
        /// The four arguments match the IPAddress, NetPort, WebProxy and DvrDns members declared
        /// below.
        /// </summary>
        void StartWork(string strDvrIP, int intDvrPort, WebProxy wp, string strDvrDns);
        void ClearWork();
        bool DestroyNetID();
        bool GetNetID();
        bool GetPlayList(int nHDDNo, int nStartIndex, int nCounts, short DisplayNPterm);
        bool DoPause(bool bPause);
        bool DoForward();
        bool DoReward();
        bool DoStop();
        string DoRecord();
        bool DoStopRecord();
        /// <summary>
        /// The callback overload has a void return, so any outcome reaches the caller only through
        /// frmCB.
        /// </summary>
        void DoStop(DVRWorkCallBack frmCB);
        bool DoPlay(string HDDNo, string strEntryID);
        bool DoSearch(string strDateTime);
        void DoGetInfo(DVRWorkCallBack frmCB);
        bool DoLogout();
        bool DoLogin(string strUserName, string strPassword);
        void DoLogin(string strUserName, string strPassword, DVRWorkCallBack frmCB);
        /// <summary>
        /// Returns the state as a raw string through the out parameter, while ChannelsState exposes
        /// a bool array.
        /// </summary>
        bool GetChannelsState(out string strReturnValue);
        void GetChannelsState(DVRWorkCallBack frmCB);
        bool SetChannelsState(byte byteResp);
        string GetForwardImageString(int channelID, bool bForward);
        string GetStepImageString(int channelID, bool bForward);
        string GetImageString(int channelID);

        string DvrDns { get; set; }
        WebProxy WebProxy { get; set; }
        bool NPterm { get; }
        string BlankPageUrl { get; }
        string MainPageUrl { get; }
        bool SupportMultiPlay { get; }
        dsPlayList PlayList { get; }
        short PlayRate { get; set; }
        short ImgPlayRate { get; set; }
        string IPAddress { get; }
        int NetPort { get; }
        bool[] ChannelsState { get; }
        bool[] PTZChannelsState { get; }
        DvrWorkStatus WorkState { get; set; }
        DvrRecordStatus RecordState { get; set; }
        DvrMotionAlarmStatus MotionAlarmState { get; set; }
        DvrSensorAlarmStatus SensorAlarmState { get; set; }
        DvrDiskFullStatus DiskFullState { get; set; }
        DvrDiskErrorStatus DiskErrorState { get; set; }
        string FirmwareVersion { get; }
        string[] ChannelTitles { get; }
        string DeviceTitle { get; }
        int NumberOfChannels { get; }
        string MachineCode { get; }
        bool SupportPlay { get; }
        bool SupportPause { get; }
        bool SupportForward { get; }
        bool SupportReward { get; }
        bool SupportForwardStep { get; }
        bool SupportRewardStep { get; }
        bool SupportRecord { get; }
        string HardNumber { get; }
        string DvrRight { get; set; }
    }
}

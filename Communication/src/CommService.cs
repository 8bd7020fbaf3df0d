/*
 * Holds the state that every device reader shares (serial port settings, collected records and the
 * last error) and gives each operation a default for readers that lack it. A caller runs an
 * operation, which an overriding reader implements, then reads GetResult for the records and
 * GetError for the message. The defaults return false or an empty string and touch neither the
 * port nor the records. Dispose raises _Disposing before it closes the port, and CorrectionTime
 * keeps its time in _ServerTime for a later upload.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using ICommunication;
using Models;

namespace Communication
{
    /// <summary>
    /// Base of the reader classes: the state they share and defaults for what a reader does not
    /// support (false, or an empty value).
    /// </summary>
    public class CommService : ICommService
    {
        protected string _PortName = "";
        protected int _Timeout;
        protected int _BaudRate;
        protected SerialPort _SerialPort;
        protected string _ErrorMsg = "";
        protected string _DeviceNumber = "";
        /// <summary>
        /// GetResult hands out this list itself, so a caller holding it sees whatever a reader
        /// later adds or clears.
        /// </summary>
        protected List<RecordModel> _Records = new List<RecordModel>();
        /// <summary>
        /// Only Dispose sets this, and nothing here clears it, so an object stays marked once it
        /// has been disposed.
        /// </summary>
        protected bool _Disposing;
        /// <summary>
        /// The time last handed to CorrectionTime; readers that set their clock during an upload use it.
        /// </summary>
        protected DateTime _ServerTime = DateTime.Now;
        protected string _Version = "";
        protected int _CardType;
        protected HIDDeviceModel deviceModel = new HIDDeviceModel();
        /// <summary>
        /// Stays null until setShowProgress is called; the base class never invokes it.
        /// </summary>
        protected ShowProgress showProgress;
        protected Languages.ErrorMessage ErrorMessage = new Languages.ErrorMessage();

        public void setShowProgress(ShowProgress showProgress)
        {
            this.showProgress = showProgress;
        }

        public List<RecordModel> GetResult()
        {
            // Returns the live list, not a copy; it stays empty until a reader fills it.
            return _Records;
        }

        public string GetError()
        {
            // Starts as an empty string, and the defaults below never reset it, so after a default
            // call it still holds any earlier message.
            return _ErrorMsg;
        }

        /// <summary>
        /// Stops the read loops of the serial readers and closes the port.
        /// </summary>
        public void Dispose()
        {
            _Disposing = true;
            // The port is null for readers that never open one, and Close runs only on an open
            // port, so a second Dispose only sets the flag again.
            if (_SerialPort != null && _SerialPort.IsOpen)
            {
                _SerialPort.Close();
            }
        }

        /// <summary>
        /// Readers without a clock command keep the time for their next exchange.
        /// </summary>
        public virtual bool CorrectionTime(DateTime CorrectionTime)
        {
            _ServerTime = CorrectionTime;
            return false;
        }

        /// <summary>
        /// Each default reports failure with false. The Download_DeviceInfor overloads differ only
        /// by parameter list, so an overriding reader must override the exact overload its callers
        /// use, or they get the base false.
        /// </summary>
        public virtual bool Upload_Record(DateTime CorrectionTime) { return false; }
        public virtual bool Upload_DeviceNumber() { return false; }
        public virtual bool Upload_Power(DateTime startTime) { return false; }
        public virtual bool DeleteDeviceData() { return false; }
        public virtual bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans) { return false; }
        public virtual bool Download_WordStock() { return false; }
        public virtual bool Download_DeviceInfor(string DeviceNumber) { return false; }
        public virtual bool Download_DeviceInfor(string DeviceNumber, string DeviceName) { return false; }
        public virtual bool Download_DeviceInfor(string DeviceNumber, string DeviceName, string CompanyName) { return false; }
        public virtual bool Download_DeviceInfor(string DeviceNumber, string ShowInfo, int CardType) { return false; }
        public virtual bool Download_DeviceInfor(string DeviceNumber, string DeviceName, string CompanyName, string IP) { return false; }
        public virtual bool Download_DeviceInfor(string DeviceNumber, string IP, int PortName, int UploadFrequency, int ReadInterval, string CompanyNameCN, string CompanyNameEn) { return false; }
        public virtual bool Download_DeviceInfor(HIDDeviceModel model) { return false; }
        public virtual bool GetHardwareVersion() { return false; }
        public virtual void SetProtocol(string OrderNum, string ReadCardType) { }
        public virtual bool OpenCardReader() { return false; }
        /// <summary>
        /// GetCard and GetFinger return an empty string rather than null by default.
        /// </summary>
        public virtual string GetCard() { return ""; }
        public virtual void CloseCardReader() { }
        public virtual bool OpenFingerReader() { return false; }
        public virtual string GetFinger() { return ""; }
        public virtual void CloseFingerReader() { }
    }
}

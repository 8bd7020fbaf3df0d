/*
 * Drives a patrol reader over a HID link through HIDService. It implements the CommService
 * operations for reading patrol records, reading or writing the device identity, setting the
 * device clock and clearing stored records. Every operation builds a fresh HIDService and first
 * asks get_deviceByOne whether a device is present; a result of 0 sets Error22 and stops before
 * anything is opened. After that, each device call is wrapped in its own open/close pair. Results
 * go into inherited state: _Records and _DeviceNumber are filled for the caller to read, and
 * _ErrorMsg is cleared on entry. Where a device call's status is checked, only 1 counts as success
 * and any other value sets Error9.
 */
using System;
using System.Collections.Generic;
using ICommunication;
using Models;
using System.IO.Ports;
namespace Communication
{
    public class ALRITONormal : CommService, ILHIDNormal
    {
        public ALRITONormal()
        { }

        /// <summary>
        /// Only Timeout is kept. PortName is not stored, _BaudRate is set to 0 and a new SerialPort
        /// is created, while every method below reaches the device through HIDService instead.
        /// </summary>
        public ALRITONormal(string PortName, int Timeout)
        {
            _Timeout = Timeout;
            _BaudRate = 0;
            _SerialPort = new SerialPort();
        }

        /// <summary>
        /// Resets the inherited outputs and reads the device number. It then downloads raw record
        /// strings into a 65535-slot buffer and turns the first nNumber of them into RecordModel
        /// entries, each stamped with CorrectionTime as Create_Time. get_device's status is
        /// ignored; only get_record returning 1 decides success.
        /// </summary>
        public override bool Upload_Record(DateTime CorrectionTime)
        {
             _ErrorMsg = "";
             _DeviceNumber = "";
             _Records = new List<RecordModel>();


             string _SignValue = "";//巡更编码 10E38FE4  
             string _SignTime = "";//巡更时间 2011-07-12 17:13:18  
             string[] records = new string[65535];//数据储存 65535
             int nNumber = 0;//总巡更记录数
             string deviceInfo = "";
             int cardType = 0;

             Communication.HID.HIDService hidService = new Communication.HID.HIDService();
             int status = hidService.get_deviceByOne();

             if (status == 0)
             {
                 _ErrorMsg = ErrorMessage.Error22;
                 return false;
             }
             // The identity and the records are fetched in two separate open/close sessions on the
             // same HIDService. _DeviceNumber is filled here so that every record built below
             // carries it as Device_ID.
             hidService.open();
             hidService.get_device(ref _DeviceNumber, ref deviceInfo, ref cardType);
             hidService.close();
             hidService.open();
             // The inherited showProgress value is handed to the service before get_record starts
             // the download.
             hidService.showProgress = showProgress;
             int n = hidService.get_record(ref records, ref nNumber);
             hidService.close();
             if (n != 1)
             {
                 _ErrorMsg = ErrorMessage.Error9;
                 return false;
             }

            DateTime _DownTime = DateTime.Now;
            // Each raw record is read by fixed character positions: 2–13 hold YYMMDDhhmmss and
            // 14–21 hold the 8-character sign code. For example, positions 2–13 of 110712171318
            // become 2011-07-12 17:13:18.
            for (int i = 0; i < nNumber; i++)
            {
                //巡更编码
                _SignValue = records[i].Substring(14, 8);
                //巡更时间
                _SignTime = "20" + records[i].Substring(2, 2) + "-" + records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2)
                    + " " + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                // A stamp with month 13 and day 01 is rewritten as December 31 of the previous
                // year, keeping hour, minute and second. For example, year digits 12 with 1301
                // become 2011-12-31.
                if (records[i].Substring(4, 2) + "-" + records[i].Substring(6, 2) == "13-01")
                {
                    _SignTime = "20" + Convert.ToString(Convert.ToInt32(records[i].Substring(2, 2)) - 1) + "-12-31 "
                        + records[i].Substring(8, 2) + ":" + records[i].Substring(10, 2) + ":" + records[i].Substring(12, 2);
                }
                _Records.Add(new RecordModel { Device_ID = _DeviceNumber, Sign_ID = _SignValue, Patrol_Time = _SignTime, Create_Time = CorrectionTime });

            }
            return true;
        }

        /// <summary>
        /// Fills _DeviceNumber from get_device. It returns true whenever a device is found, because
        /// get_device's own status is not examined.
        /// </summary>
        public override bool Upload_DeviceNumber()
        {

            _ErrorMsg = "";
            _DeviceNumber = "";

            string deviceInfo = "";
            int cardType = 0;

            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
            int status = hidService.get_deviceByOne();

            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            hidService.get_device(ref _DeviceNumber, ref deviceInfo, ref cardType);
            hidService.close();

            return true;
        }

        /// <summary>
        /// Writes the device number, display text and card type in one set_device call. A status of
        /// 1 is success; anything else sets Error9.
        /// </summary>
        public override bool Download_DeviceInfor(string DeviceNumber, string ShowInfo, int CardType)
        {

            _ErrorMsg = "";
            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
            int status = hidService.get_deviceByOne();

            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int _status = hidService.set_device(DeviceNumber, ShowInfo, CardType);
            hidService.close();
            if (_status == 1)
            {
                return true;
            }
            else
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }

        }
        /// <summary>
        /// Packs the time into 7 bytes: two-digit year, month, day, a 0 in slot 3, hour, minute and
        /// second. For 2023-05-06 07:08:09 the bytes are 23,5,6,0,7,8,9. Convert.ToByte throws
        /// OverflowException above 255, so only years from 2000 to 2255 pack.
        /// </summary>
        public override bool CorrectionTime(DateTime CorrectionTime)
        {
            _ErrorMsg = "";
            byte[] TimeData = new byte[7];
            TimeData[0] = Convert.ToByte(CorrectionTime.Year % 2000);
            TimeData[1] = Convert.ToByte(CorrectionTime.Month);
            TimeData[2] = Convert.ToByte(CorrectionTime.Day);
            TimeData[3] = 0;
            TimeData[4] = Convert.ToByte(CorrectionTime.Hour);
            TimeData[5] = Convert.ToByte(CorrectionTime.Minute);
            TimeData[6] = Convert.ToByte(CorrectionTime.Second);
            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
            int status = hidService.get_deviceByOne();
            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int _status = hidService.set_time(TimeData);
            hidService.close();
            if (_status == 1)
            {
                return true;
            }
            else
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }
        }


        /// <summary>
        /// Clears the device's stored records with delete_record. Only a status of 1 counts as
        /// success.
        /// </summary>
        public override bool DeleteDeviceData()
        {

            _ErrorMsg = "";
            Communication.HID.HIDService hidService = new Communication.HID.HIDService();
            int status = hidService.get_deviceByOne();
            if (status == 0)
            {
                _ErrorMsg = ErrorMessage.Error22;
                return false;
            }
            hidService.open();
            int _status = hidService.delete_record();
            hidService.close();

            if (_status == 1)
            {
                return true;
            }
            else
            {
                _ErrorMsg = ErrorMessage.Error9;
                return false;
            }
        }

    }
}

/*
 * Contract for a handheld device session. It extends IDisposable, so holders should dispose it
 * when they are done. The bool-returning operations hand back no data themselves: GetResult and
 * GetError take no arguments and are the only members that return a record list or an error
 * string.
 */
using System;
using System.Collections.Generic;
using Models;

namespace ICommunication
{
    /// <summary>
    /// A handheld reader as the screens see it; CommFactory creates the class named by the product's protocol.
    /// </summary>
    public interface ICommService : IDisposable
    {
        void setShowProgress(ShowProgress showProgress);
        bool Upload_Record(DateTime CorrectionTime);
        bool Upload_DeviceNumber();
        bool Upload_Power(DateTime startTime);
        List<RecordModel> GetResult();
        string GetError();
        bool CorrectionTime(DateTime CorrectionTime);
        bool DeleteDeviceData();
        bool DownloadInfor(List<Down_UserModel> Users, List<Down_PlaceModel> Places, List<Down_EventModel> Events, List<Down_PlanModel> Plans);
        bool Download_WordStock();
        bool Download_DeviceInfor(string DeviceNumber);
        bool Download_DeviceInfor(string DeviceNumber, string DeviceName);
        /// <summary>
        /// Download_DeviceInfor has seven overloads. The two with three arguments differ only in
        /// the type of the third (string CompanyName or int CardType), so an int argument selects
        /// the ShowInfo form.
        /// </summary>
        bool Download_DeviceInfor(string DeviceNumber, string DeviceName, string CompanyName);
        bool Download_DeviceInfor(string DeviceNumber, string ShowInfo, int CardType);
        bool Download_DeviceInfor(string DeviceNumber, string DeviceName, string CompanyName, string IP);
        bool Download_DeviceInfor(string DeviceNumber, string IP, int PortName, int UploadFrequency, int ReadInterval, string CompanyNameCN, string CompanyNameEn);
        bool Download_DeviceInfor(HIDDeviceModel model);
        bool GetHardwareVersion();
        void SetProtocol(string OrderNum, string ReadCardType);
        /// <summary>
        /// Card and finger reading each come as Open, Get and Close members: Open returns a bool,
        /// Get returns a string, and Close returns void.
        /// </summary>
        bool OpenCardReader();
        string GetCard();
        void CloseCardReader();
        bool OpenFingerReader();
        string GetFinger();
        void CloseFingerReader();
    }
}

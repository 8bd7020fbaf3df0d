/*
 * Marker interfaces that add no members to ICommService, so a value of any of them can be used
 * wherever ICommService is expected. They differ only in type identity.
 */
namespace ICommunication
{
    // One interface per reader family; the reader classes name them, callers use ICommService.
    public interface ILHID : ICommService { }
    public interface ILHID3000EF : ICommService { }
    public interface ILHIDNormal : ICommService { }
    public interface ILHIDShort : ICommService { }
    public interface ILHID_24G : ICommService { }
    public interface ILHID_D : ICommService { }
    public interface ILHID_ONLINE : ICommService { }
    /// <summary>
    /// Adding a member to any one of these would force each implementing class to supply it, and
    /// callers holding an ICommService would still need a cast to reach it.
    /// </summary>
    public interface IL3000EF : ICommService { }
    public interface IL3000EF2 : ICommService { }
    public interface IL3000EF6 : ICommService { }
    public interface IL3000EF7 : ICommService { }
    public interface IL9000D : ICommService { }
    public interface IL9000EF : ICommService { }
    public interface IL9000EF_Finger : ICommService { }
    public interface IL9000EF_GPRS : ICommService { }
    public interface IL9000EF_GPRS_Finger : ICommService { }
    public interface IL_DoubleColor : ICommService { }
    public interface IL_DoubleColor_Box : ICommService { }
    public interface IL_DoubleColor_Finger : ICommService { }
}

using ICommunication;

namespace CommunicationFactory
{
    /// <summary>
    /// Has no members, so it currently creates no communication objects.
    /// </summary>
    public class CommFactory
    {
    }
}

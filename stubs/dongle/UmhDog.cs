// Stand-in for the new dongle wrapper (UmhDog). The dongle is hardware that is not here: the check
// and every read answer that no dongle is present, so Program.Main stops at its dongle check.
// A return code other than 0 means "no dongle"; 3 stands for that here.
namespace GuardTourSystem
{
    public class UmhDog
    {
        public ushort DogCascade;
        public uint DogPassword;
        public ushort DogAddr;
        public ushort DogBytes;
        public byte[] DogData;
        public uint Retocde;

        public UmhDog(int length)
        {
            this.DogData = new byte[length];
        }

        public void CheckDog()
        {
            this.Retocde = 3;
        }

        public void ReadDog()
        {
            this.Retocde = 3;
        }
    }
}

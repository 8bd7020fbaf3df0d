// Stand-in for the old dongle wrapper (Dog). The dongle is hardware that is not here: every read
// answers that no dongle is present, so Program.Main stops at its dongle check.
// A return code other than 0 means "no dongle"; 3 stands for that here.
namespace GuardTourSystem
{
    public class Dog
    {
        public uint DogAddr;
        public uint DogBytes;
        public byte[] DogData;
        public uint Retcode;

        public Dog(int length)
        {
            this.DogData = new byte[length];
        }

        public void ReadDog()
        {
            this.Retcode = 3;
        }
    }
}

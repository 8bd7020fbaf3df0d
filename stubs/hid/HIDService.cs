// Stand-in for the USB HID patrol reader (the vendor's HID transport is not here). The reader's memory
// is the text file named by the environment variable GUARDTOUR_HID_READER, one "key=value" per line:
// pc, device, info, cardtype, record, warning, power, version, card, finger, uart (record, warning, power
// and uart repeat). No file means no reader is plugged in. What the program sends (time=yyMMddHHmmss,
// deletions, user, address, fingerdata, device info) is written back to the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Models;

namespace Communication.HID
{
    internal static class ReaderFile
    {
        static string Path { get { return Environment.GetEnvironmentVariable("GUARDTOUR_HID_READER"); } }

        public static bool Present { get { return !string.IsNullOrEmpty(Path) && File.Exists(Path); } }

        public static List<string> All(string key)
        {
            if (!Present) return new List<string>();
            return File.ReadAllLines(Path).Where(l => l.StartsWith(key + "=")).Select(l => l.Substring(key.Length + 1)).ToList();
        }

        public static string One(string key)
        {
            return All(key).FirstOrDefault();
        }

        /// <summary>Replaces every line of the key with the values given.</summary>
        public static int Set(string key, IEnumerable<string> values)
        {
            if (!Present) return 0;
            List<string> lines = File.ReadAllLines(Path).Where(l => !l.StartsWith(key + "=")).ToList();
            lines.AddRange(values.Select(v => key + "=" + v));
            File.WriteAllLines(Path, lines);
            return 1;
        }
    }

    public class HIDService
    {
        /// <summary>Called once per record handed over, with the total count.</summary>
        public ShowProgress showProgress;

        public int get_deviceByOne() { return ReaderFile.Present ? 1 : 0; }
        public void open() { }
        public void close() { }

        public int get_pc(ref string pc)
        {
            pc = ReaderFile.One("pc") ?? "";
            return ReaderFile.Present ? 1 : 0;
        }

        public int get_device(ref string device, ref string info, ref int cardType)
        {
            device = ReaderFile.One("device") ?? "";
            info = ReaderFile.One("info") ?? "";
            int.TryParse(ReaderFile.One("cardtype"), out cardType);
            return ReaderFile.Present ? 1 : 0;
        }

        public int get_device(ref HIDDeviceModel model)
        {
            string device = "", info = "";
            int cardType = 0;
            int ret = get_device(ref device, ref info, ref cardType);
            model = new HIDDeviceModel { Device = device, CompanyName = info, CardType = cardType };
            return ret;
        }

        public int get_device_online(ref string device, ref string info, ref int cardType)
        {
            return get_device(ref device, ref info, ref cardType);
        }

        public int set_device(string device, string info, int cardType)
        {
            return ReaderFile.Set("device", new[] { device }) & ReaderFile.Set("info", new[] { info }) & ReaderFile.Set("cardtype", new[] { cardType.ToString() });
        }

        public int set_device(HIDDeviceModel model)
        {
            return set_device(model.Device, model.CompanyName, model.CardType);
        }

        public int set_device_online(string device, string info, int cardType)
        {
            return set_device(device, info, cardType);
        }

        public int get_record(ref string[] records, ref int num)
        {
            return Take("record", ref records, ref num);
        }

        public int get_warning(ref string[] records, ref int num)
        {
            return Take("warning", ref records, ref num);
        }

        int Take(string key, ref string[] records, ref int num)
        {
            List<string> lines = ReaderFile.All(key);
            num = Math.Min(lines.Count, records.Length);
            for (int i = 0; i < num; i++)
            {
                records[i] = lines[i];
                if (showProgress != null) showProgress(num);
            }
            return ReaderFile.Present ? 1 : 0;
        }

        public int delete_record() { return ReaderFile.Set("record", new string[0]); }
        public int delete_warning() { return ReaderFile.Set("warning", new string[0]); }

        /// <summary>The clock arrives as yy, MM, dd, 0, HH, mm, ss and is kept as "time=yyMMddHHmmss".</summary>
        public int set_time(byte[] t)
        {
            return ReaderFile.Set("time", new[] { string.Concat(new[] { t[0], t[1], t[2], t[4], t[5], t[6] }.Select(b => b.ToString("D2"))) });
        }

        /// <summary>Entry index (from 1) of the battery log; past its end the memory reads as all FF.</summary>
        public int get_power(int index, ref string record)
        {
            if (!ReaderFile.Present) return 0;
            List<string> lines = ReaderFile.All("power");
            record = index <= lines.Count ? lines[index - 1] : new string('F', 18);
            return 1;
        }

        public int get_version(ref string version) { return Get("version", ref version); }
        public int get_card(ref string card) { return Get("card", ref card); }
        public int get_finger(ref string finger) { return Get("finger", ref finger); }

        int Get(string key, ref string value)
        {
            string v = ReaderFile.One(key);
            if (v == null) return 0;
            value = v;
            return 1;
        }

        public int set_users(List<User> users)
        {
            return ReaderFile.Set("user", users.Select(u => u.id + "," + u.card + "," + u.name));
        }

        public int set_address(List<Address> addresses)
        {
            return ReaderFile.Set("address", addresses.Select(a => a.id + "," + a.card + "," + a.name));
        }

        public int set_fingers(List<Finger> fingers)
        {
            return ReaderFile.Set("fingerdata", fingers.Select(f => f.addr + "," + f.data));
        }

        /// <summary>1 erases the character set, 0 writes it.</summary>
        public int set_word(int step)
        {
            return ReaderFile.Set("word", new[] { step == 1 ? "erased" : "written" });
        }
    }

    /// <summary>The short-record model of the reader; same memory and calls.</summary>
    public class HIDServiceShort : HIDService
    {
    }
}

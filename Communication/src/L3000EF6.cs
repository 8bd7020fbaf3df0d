/*
 * Talks to an L-3000 device over a serial port at 8 data bits, no parity and one stop bit, using
 * single-byte commands and fixed 9-byte replies. Each public operation configures and opens the
 * shared _SerialPort, runs its exchange, and closes the port on every path after a successful
 * open, setting _ErrorMsg from ErrorMessage on failure. The two upload methods share one
 * handshake: a wake byte, then a poll byte repeated until a header arrives, then one command per
 * record until an end marker, after which the device clock is written back. Upload_Record keeps
 * the parsed records in _Records and reports through showProgress; Upload_DeviceNumber reads the
 * same stream only for the device number and the clock reset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ICommunication;
using Models;
using System.IO.Ports;
using System.Threading;
using Languages;

namespace Communication
{
	/// <summary>
	/// L-3000 통신모듈
	/// </summary>
	public class L3000EF6:CommService,IL3000EF6
	{
		public L3000EF6()
		{

		}

		/// <summary>
		/// 생성자 
		/// </summary>
		/// <param name="PortName">COM PORT</param>
		/// <param name="Timeout">Time out</param>
		public L3000EF6(string PortName,Int32 Timeout)
		{
			// The baud rate is fixed at 9600 here, and the SerialPort object is only created; each
			// operation sets its name, framing and buffer sizes before opening it.
			_PortName       = PortName;
			_Timeout        = Timeout;
			_BaudRate       = 9600;
			_SerialPort     = new SerialPort();
		}

		
		/// <summary>
		/// Upload
		/// </summary>
		/// <param name="CorrectionTime">Correction time</param>
		/// <returns></returns>
		public override bool Upload_Record(DateTime CorrectionTime)
		{
			// _Records gets a new list rather than being cleared, so a list handed out by an
			// earlier call keeps its contents.
			_ErrorMsg     = "";
			_DeviceNumber = "";
			_Records      = new List<Models.RecordModel>();

			string SignID    = "";
			string ptime     = "";
			string EventID   = "";
           

			try
			{
				_SerialPort.PortName       = _PortName;
				_SerialPort.DataBits       = 8;
				_SerialPort.StopBits       = StopBits.One;
				_SerialPort.Parity         = Parity.None;
				_SerialPort.BaudRate       = _BaudRate;
				_SerialPort.ReadBufferSize = 1024;
				_SerialPort.WriteBufferSize= 512;
				// Any failure while configuring or opening the port is reported as Error1. The
				// port is not closed because Open is the last step and never succeeded.
				_SerialPort.Open();
			}
			catch
			{
				_ErrorMsg=ErrorMessage.Error1;
				return false;
			}

			try
			{
				// Handshake: stale bytes are dropped, 0x30 is sent, and after 920 ms any reply to
				// it is discarded before the 0x55 poll byte goes out. Time1 marks the session
				// start so the clock written at the end can add the transfer time.
				_SerialPort.DiscardInBuffer();
				_SerialPort.DiscardOutBuffer();
				DateTime Time1 = DateTime.Now;
				byte[] Data = new byte[1] { 0x30 };
				_SerialPort.Write(Data, 0, 1);
				Thread.Sleep(920);
				_SerialPort.DiscardInBuffer();
				Data[0] = 0x55;
				_SerialPort.Write(Data, 0, 1);
				Thread.Sleep(20);
				DateTime Time2 = DateTime.Now;

				// The outer loop waits for the 9-byte header. Elapsed time is truncated to whole
				// seconds before the compare, so with _Timeout 5 it gives up only once 6 seconds
				// have passed.
				while (!_Disposing)
				{
					TimeSpan TS = DateTime.Now - Time2;
					if ((Int32)TS.TotalSeconds > _Timeout)
					{
						_ErrorMsg = ErrorMessage.Error2;
						_SerialPort.Close();
						return false;
					}

					// Header as used here: bytes 1–2 give the device number as four hex digits,
					// and bytes 4–6 give a 24-bit byte count. Dividing by 8 gives the record
					// count, e.g. 00 01 40 is 0x140 = 320, so 40 records; a count below 8 yields
					// zero and fails as Error3.
					if (_SerialPort.BytesToRead >= 9)
					{
						byte[] DATA = new byte[9];
						_SerialPort.Read(DATA, 0, 9);
						_DeviceNumber = DATA[1].ToString("X2").Trim() + DATA[2].ToString("X2").Trim();
						string nums = DATA[4].ToString("X2").Trim() + DATA[5].ToString("X2").Trim() + DATA[6].ToString("X2").Trim();
						Int32 totalnum = Int32.Parse(nums, NumberStyles.HexNumber) / 8;
						if (totalnum == 0)
						{
							_ErrorMsg = ErrorMessage.Error3;
							_SerialPort.Close();
							return false;
						}
						Int32 it = 0;
						// The first record is requested with 0x04 and each later one with 0x00;
						// every reply is read as exactly 9 bytes.
						while (!_Disposing)
						{
							if (it == 0)
							{
								Data[0] = 0x04;
								_SerialPort.Write(Data, 0, 1);
								Time2 = DateTime.Now;
								// Busy-waits without sleeping until a full reply is buffered. Here
								// the compare uses fractional seconds, so _Timeout 5 fails just
								// after 5 seconds.
								while (!_Disposing && _SerialPort.BytesToRead < 9)
								{
									TS = DateTime.Now - Time2;
									if (TS.TotalSeconds > _Timeout)
									{
										_ErrorMsg = ErrorMessage.Error2;
										_SerialPort.Close();
										return false;
									}
								}
								DATA = new byte[9];
								_SerialPort.Read(DATA, 0, 9);
								it++;

								DateTime t = DateTime.Now;
								// Fields are read as BCD: each byte's two hex digits are used as
								// decimal text. Bytes 5–8 form the 8-digit sign ID. Byte 1 is the
								// minute, byte 2 the hour, byte 3 the day, and the low nibble of
								// byte 4 the month; the current year is assumed. For example,
								// bytes 30 14 21 07 give <year>-07-21 14:30:00.
								SignID = DATA[5].ToString("X2").Trim() + DATA[6].ToString("X2").Trim() + DATA[7].ToString("X2").Trim() + DATA[8].ToString("X2").Trim();
								ptime = DateTime.Now.Year.ToString("D4") + "-" + Int32.Parse(DATA[4].ToString("X2").Substring(1, 1), NumberStyles.HexNumber).ToString("D2") + "-" + DATA[3].ToString("X2").Trim() + " " + DATA[2].ToString("X2").Trim() + ":" + DATA[1].ToString("X2").Trim() + ":00";
								if (DateTime.TryParse(ptime, out t))
								{
									// No year comes from the device, so a month later than the
									// current one is taken as last year. If the text does not
									// parse, ptime keeps the string as built.
									if (t.Month > DateTime.Now.Month)
									{
										t = t.AddYears(-1);
										ptime = t.ToString("yyyy-MM-dd HH:mm:ss");
									}
								}
								// The high nibble of byte 4 is the event code, written as two hex
								// digits; for example, byte 4 of 0x37 gives event 03 and month 07.
								EventID = Int32.Parse(DATA[4].ToString("X2").Substring(0, 1), NumberStyles.HexNumber).ToString("X2");
								_Records.Add(new Models.RecordModel { Device_ID = _DeviceNumber, Sign_ID = SignID, Patrol_Time = ptime, Create_Time = CorrectionTime, Event_ID = EventID });
								// showProgress receives the total record count on each record, not
								// an index, so a listener has to count the calls itself.
								if (showProgress != null)
									showProgress(totalnum);
							}
							else
							{
								Data[0] = 0x00;
								_SerialPort.Write(Data, 0, 1);
								Time2 = DateTime.Now;
								while (!_Disposing && _SerialPort.BytesToRead < 9)
								{
									TS = DateTime.Now - Time2;
									if (TS.TotalSeconds > _Timeout)
									{
										_ErrorMsg = ErrorMessage.Error2;
										_SerialPort.Close();
										return false;
									}
								}
								DATA = new byte[9];
								_SerialPort.Read(DATA, 0, 9);
								// A minute byte of 0xFF marks the end of the records. The device
								// clock is then set to CorrectionTime plus the time since Time1,
								// sent as five BCD bytes in this order: minute, hour, day, month,
								// year.
								if (DATA[1].ToString("X2").Trim() == "FF")
								{
									TS = DateTime.Now - Time1;
									DateTime t = CorrectionTime.AddSeconds(TS.TotalSeconds);

									// Parsing the decimal digits as hex yields BCD, so minute 45
									// becomes 0x45. A year such as 2031 parses to 0x2031, and the
									// byte cast keeps 0x31, the last two digits.
									Data[0] = (byte)Int32.Parse(t.Minute.ToString(), NumberStyles.HexNumber);
									_SerialPort.Write(Data, 0, 1);
									Thread.Sleep(20);
									Data[0] = (byte)Int32.Parse(t.Hour.ToString(), NumberStyles.HexNumber);
									_SerialPort.Write(Data, 0, 1);
									Thread.Sleep(20);
									Data[0] = (byte)Int32.Parse(t.Day.ToString(), NumberStyles.HexNumber);
									_SerialPort.Write(Data, 0, 1);
									Thread.Sleep(20);
									Data[0] = (byte)Int32.Parse(t.Month.ToString(), NumberStyles.HexNumber);
									_SerialPort.Write(Data, 0, 1);
									Thread.Sleep(20);
									Data[0] = (byte)Int32.Parse(t.Year.ToString(), NumberStyles.HexNumber);
									_SerialPort.Write(Data, 0, 1);
									_SerialPort.Close();
									return true;
								}
								// it counts the records read so far. After totalnum records the
								// next reply must be the end marker: with totalnum 2, a third
								// reply that is not 0xFF fails as Error4.
								it++;
								if (it > totalnum)
								{
									_ErrorMsg = ErrorMessage.Error4;
									_SerialPort.Close();
									return false;
								}
								// This record is decoded and stored exactly like the first one.
								DateTime t1 = DateTime.Now;
								SignID = DATA[5].ToString("X2").Trim() + DATA[6].ToString("X2").Trim() + DATA[7].ToString("X2").Trim() + DATA[8].ToString("X2").Trim();
								ptime = DateTime.Now.Year.ToString("D4") + "-" + Int32.Parse(DATA[4].ToString("X2").Substring(1, 1), NumberStyles.HexNumber).ToString("D2") + "-" + DATA[3].ToString("X2").Trim() + " " + DATA[2].ToString("X2").Trim() + ":" + DATA[1].ToString("X2").Trim() + ":00";
								if (DateTime.TryParse(ptime, out t1))
								{
									if (t1.Month > DateTime.Now.Month)
									{
										t1 = t1.AddYears(-1);
										ptime = t1.ToString("yyyy-MM-dd HH:mm:ss");
									}
								}
								EventID = Int32.Parse(DATA[4].ToString("X2").Substring(0, 1), NumberStyles.HexNumber).ToString("X2");
								_Records.Add(new Models.RecordModel { Device_ID = _DeviceNumber, Sign_ID = SignID, Patrol_Time = ptime, Create_Time = CorrectionTime, Event_ID = EventID });
								if (showProgress != null)
									showProgress(totalnum);
							}
						}
					}
					else
					{
						// With no full header yet, partial input is dropped and 0x55 is sent
						// again, repeating about every 20 ms until the outer timeout.
						_SerialPort.DiscardInBuffer();
						Data[0] = 0x55;
						_SerialPort.Write(Data, 0, 1);
						Thread.Sleep(20);
					}
				}
				// Reached only once _Disposing is set; the port is closed and true is returned
				// with whatever records were collected.
				Thread.Sleep(100);
				_SerialPort.Close();
				return true;
			}
			catch
			{
				// Any exception thrown during the exchange becomes Error8, and the port is closed.
				_ErrorMsg = ErrorMessage.Error8;
				_SerialPort.Close();
				return false;
			}
		}

		/// <summary>
		/// Upload device number
		/// </summary>
		/// <returns></returns>
		public override bool Upload_DeviceNumber()
		{ 
			// The state is reset as in Upload_Record; _Records stays empty here because the
			// records are read but not kept.
			_ErrorMsg = "";
			_DeviceNumber = "";
			_Records = new List<Models.RecordModel>();

			try
			{
				_SerialPort.PortName = _PortName;
				_SerialPort.DataBits = 8;
				_SerialPort.StopBits = StopBits.One;
				_SerialPort.Parity = Parity.None;
				_SerialPort.BaudRate = _BaudRate;
				_SerialPort.ReadBufferSize = 1024;
				_SerialPort.WriteBufferSize = 512;
				_SerialPort.Open();
            }
			catch
			{
				_ErrorMsg = ErrorMessage.Error1;
				return false;
			}

			try
			{
				// Uses the same wake-and-poll handshake as Upload_Record, because the header
				// supplies both the device number and the record count.
				_SerialPort.DiscardInBuffer();
				_SerialPort.DiscardOutBuffer();
				DateTime Time1 = DateTime.Now;
				byte[] Data = new byte[1] { 0x30 };
				_SerialPort.Write(Data, 0, 1);
				Thread.Sleep(920);
				_SerialPort.DiscardInBuffer();
				Data[0] = 0x55;
				_SerialPort.Write(Data, 0, 1);
				Thread.Sleep(20);
				DateTime Time2 = DateTime.Now;

				while (!_Disposing)
				{
					TimeSpan TS = DateTime.Now - Time2;
					if ((Int32)TS.TotalSeconds > _Timeout)
					{
						_ErrorMsg = ErrorMessage.Error2;
						_SerialPort.Close();
						return false;
					}

					if (_SerialPort.BytesToRead >= 9)
					{
						byte[] DATA = new byte[9];
						_SerialPort.Read(DATA, 0, 9);
						// Only the device number is kept. The count still matters because every
						// record must be read before the end marker arrives.
						_DeviceNumber = DATA[1].ToString("X2").Trim() + DATA[2].ToString("X2").Trim();
						string nums = DATA[4].ToString("X2").Trim() + DATA[5].ToString("X2").Trim() + DATA[6].ToString("X2").Trim();
						Int32 totalnum = Int32.Parse(nums, NumberStyles.HexNumber) / 8;
						if (totalnum == 0)
						{
							_ErrorMsg = ErrorMessage.Error3;
							_SerialPort.Close();
							return false;
						}
						Int32 it = 0;
						while (!_Disposing)
						{
							if (it == 0)
							{
								// Records are requested and discarded so that the device advances
								// toward its 0xFF end marker.
								Data[0] = 0x04;
								_SerialPort.Write(Data, 0, 1);
								Time2 = DateTime.Now;
								while (!_Disposing && _SerialPort.BytesToRead < 9)
								{
									TS = DateTime.Now - Time2;
									if (TS.TotalSeconds > _Timeout)
									{
										_ErrorMsg = ErrorMessage.Error2;
										_SerialPort.Close();
										return false;
									}
								}
								DATA = new byte[9];
								_SerialPort.Read(DATA, 0, 9);
								it++;
							}
							else
							{
								Data[0] = 0x00;
								_SerialPort.Write(Data, 0, 1);
								Time2 = DateTime.Now;
								while (!_Disposing && _SerialPort.BytesToRead < 9)
								{
									TS = DateTime.Now - Time2;
									if (TS.TotalSeconds > _Timeout)
									{
										_ErrorMsg = ErrorMessage.Error2;
										_SerialPort.Close();
										return false;
									}
								}
								DATA = new byte[9];
								_SerialPort.Read(DATA, 0, 9);
								// Unlike Upload_Record, the clock written here is _ServerTime plus
								// the time since Time1, in the same BCD byte order.
								if (DATA[1].ToString("X2").Trim() == "FF")
								{
									TS = DateTime.Now - Time1;
									DateTime t = _ServerTime.AddSeconds(TS.TotalSeconds);

									Data[0] = (byte)Int32.Parse(t.Minute.ToString(), NumberStyles.HexNumber);
									_SerialPort.Write(Data, 0, 1);
									Thread.Sleep(20);
									Data[0] = (byte)Int32.Parse(t.Hour.ToString(), NumberStyles.HexNumber);
									_SerialPort.Write(Data, 0, 1);
									Thread.Sleep(20);
									Data[0] = (byte)Int32.Parse(t.Day.ToString(), NumberStyles.HexNumber);
									_SerialPort.Write(Data, 0, 1);
									Thread.Sleep(20);
									Data[0] = (byte)Int32.Parse(t.Month.ToString(), NumberStyles.HexNumber);
									_SerialPort.Write(Data, 0, 1);
									Thread.Sleep(20);
									Data[0] = (byte)Int32.Parse(t.Year.ToString(), NumberStyles.HexNumber);
									_SerialPort.Write(Data, 0, 1);
									_SerialPort.Close();
									return true;
								}
								// The same limit as in Upload_Record applies: more than totalnum
								// replies without the end marker fails as Error4.
								it++;
								if (it > totalnum)
								{
									_ErrorMsg = ErrorMessage.Error4;
									_SerialPort.Close();
									return false;
								}
							}
						}
					}
					else
					{
						_SerialPort.DiscardInBuffer();
						Data[0] = 0x55;
						_SerialPort.Write(Data, 0, 1);
						Thread.Sleep(20);
					}
				}
				Thread.Sleep(100);
				_SerialPort.Close();
				return true;
			}
			catch
			{
				_ErrorMsg = ErrorMessage.Error8;
				_SerialPort.Close();
				return false;
			}
		}

		/// <summary>
		///	 Download device number
		/// </summary>
		/// <param name="DeviceNumber">Device number</param>
		/// <returns></returns>
		public override bool Download_DeviceInfor(string DeviceNumber)
		{
			// Only _ErrorMsg is reset; the device number and records from an earlier upload are
			// left as they were.
			_ErrorMsg = "";
			try
			{
				_SerialPort.PortName = _PortName;
				_SerialPort.DataBits = 8;
				_SerialPort.StopBits = StopBits.One;
				_SerialPort.Parity = Parity.None;
				_SerialPort.BaudRate = _BaudRate;
				_SerialPort.ReadBufferSize = 1024;
				_SerialPort.WriteBufferSize = 512;
				_SerialPort.Open();
			}
			catch
			{
				_ErrorMsg = ErrorMessage.Error1;
				return false;
			}

			try
			{
			// Sends 0x30, 0x30 and 0x50 with 20 ms gaps, then the two device-number bytes. No
			// reply is read, so true means only that every write completed.
			_SerialPort.DiscardInBuffer();
			_SerialPort.DiscardOutBuffer();
			byte[] Data = new byte[1] { 0x30 };
			_SerialPort.Write(Data, 0, 1);
			Thread.Sleep(20);
			Data = new byte[1] { 0x30 };
			_SerialPort.Write(Data, 0, 1);
			Thread.Sleep(20);
			Data = new byte[1] { 0x50 };
			_SerialPort.Write(Data, 0, 1);
			Thread.Sleep(20);
			// The number must have at least four hex characters. Only the first four are sent, as
			// two bytes. A shorter or non-hex string throws here; the port is closed in finally.
			Data = new byte[1] { Convert.ToByte(DeviceNumber.Substring(0, 2), 16) };
			_SerialPort.Write(Data, 0, 1);
			Thread.Sleep(20);
			Data = new byte[1] { Convert.ToByte(DeviceNumber.Substring(2, 2), 16) };
			_SerialPort.Write(Data, 0, 1);
			Thread.Sleep(50);
			return true;
			}
			finally
			{
				// There is no catch here, so an exception after a successful open reaches the
				// caller with _ErrorMsg still empty.
				_SerialPort.Close();
			}
		}
	}
}

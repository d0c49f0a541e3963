namespace FMUSnmpUtil
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading;

	/// <summary>
	/// SNMP v1 client: BER encoding of the messages, GET, a GETNEXT walk, and one GET sent to many
	/// addresses (or a broadcast address) with the answers collected until a timeout. Every value
	/// is returned as text: numbers in decimal, object identifiers dotted.
	/// </summary>
	public static class SnmpClient
	{
		public const int Port = 161;
		/// <summary>Milliseconds to wait for answers.</summary>
		public const int Timeout = 2000;
		private const byte GetRequest = 0xA0, GetNextRequest = 0xA1, GetResponse = 0xA2;
		/// <summary>Hosts asked before the answers so far are read, in a sweep.</summary>
		private const int Batch = 256;
		private static int requestId = Environment.TickCount & 0xFFFF;

		/// <summary>The values of the given variables at one address, or null when it does not answer them.</summary>
		public static string[] Get(IPAddress address, string community, string[] oids, int timeout)
		{
			string[] values = null;
			GetFromMany(new[] { address }, community, oids, timeout, () => values != null, (from, answer) => values = answer.ToArray());
			return values;
		}

		/// <summary>
		/// GETNEXT from prefix while the answers stay under it; the variables found, in order, with
		/// their values.
		/// </summary>
		public static List<KeyValuePair<string, string>> Walk(string ip, string community, string prefix, int timeout)
		{
			List<KeyValuePair<string, string>> found = new List<KeyValuePair<string, string>>();
			IPAddress address;
			if (!IPAddress.TryParse(ip, out address))
			{
				return found;
			}
			using (Socket socket = Open())
			{
				string oid = prefix;
				while (true)
				{
					int id = Interlocked.Increment(ref requestId);
					Send(socket, Encode(GetNextRequest, id, community, new[] { oid }), address);
					List<KeyValuePair<string, string>> answer = null;
					Receive(socket, id, timeout, () => answer != null, (from, binds) => answer = binds);
					if (answer == null || answer.Count != 1 || !answer[0].Key.StartsWith(prefix + ".", StringComparison.Ordinal) || answer[0].Key == oid)
					{
						return found;
					}
					oid = answer[0].Key;
					found.Add(answer[0]);
				}
			}
		}

		/// <summary>
		/// Sends one GET to each address (a broadcast address reaches every agent behind it) and
		/// hands each agent's first answer on, until timeout after the last send or until stop.
		/// </summary>
		public static void GetFromMany(IList<IPAddress> addresses, string community, string[] oids, int timeout, Func<bool> stop, Action<IPAddress, List<string>> answer)
		{
			int id = Interlocked.Increment(ref requestId);
			byte[] request = Encode(GetRequest, id, community, oids);
			HashSet<string> answered = new HashSet<string>();
			using (Socket socket = Open())
			{
				for (int first = 0; first < addresses.Count && !stop(); first += Batch)
				{
					for (int i = first; i < Math.Min(first + Batch, addresses.Count); i++)
					{
						Send(socket, request, addresses[i]);
					}
					Receive(socket, id, (first + Batch >= addresses.Count) ? timeout : 20, stop, (from, binds) =>
					{
						if (binds.Count == oids.Length && answered.Add(from.ToString()))
						{
							answer(from, binds.ConvertAll(b => b.Value));
						}
					});
				}
			}
		}

		private static Socket Open()
		{
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.EnableBroadcast = true;
			socket.Bind(new IPEndPoint(IPAddress.Any, 0));
			return socket;
		}

		private static void Send(Socket socket, byte[] request, IPAddress address)
		{
			try
			{
				socket.SendTo(request, new IPEndPoint(address, Port));
			}
			catch (SocketException)
			{
				// An address that can't be reached just gives no answer.
			}
		}

		/// <summary>Reads answers to request id for up to timeout milliseconds or until stop.</summary>
		private static void Receive(Socket socket, int id, int timeout, Func<bool> stop, Action<IPAddress, List<KeyValuePair<string, string>>> answer)
		{
			byte[] buffer = new byte[65536];
			DateTime end = DateTime.UtcNow.AddMilliseconds(timeout);
			while (!stop() && DateTime.UtcNow < end)
			{
				if (!socket.Poll(50000, SelectMode.SelectRead))
				{
					continue;
				}
				EndPoint from = new IPEndPoint(IPAddress.Any, 0);
				int length;
				try
				{
					length = socket.ReceiveFrom(buffer, ref from);
				}
				catch (SocketException)
				{
					// An ICMP error from an earlier send (Windows reports it here).
					continue;
				}
				List<KeyValuePair<string, string>> binds = Decode(buffer, length, id);
				if (binds != null)
				{
					answer(((IPEndPoint) from).Address, binds);
				}
			}
		}

		/// <summary>BER encoding of a v1 request whose variables all have NULL values.</summary>
		public static byte[] Encode(byte pduType, int id, string community, string[] oids)
		{
			List<byte> binds = new List<byte>();
			foreach (string oid in oids)
			{
				binds.AddRange(Tlv(0x30, Concat(Tlv(0x06, EncodeOid(oid)), new byte[] { 0x05, 0x00 })));
			}
			byte[] pdu = Tlv(pduType, Concat(Tlv(0x02, EncodeInteger(id)), Tlv(0x02, EncodeInteger(0)), Tlv(0x02, EncodeInteger(0)), Tlv(0x30, binds.ToArray())));
			return Tlv(0x30, Concat(Tlv(0x02, EncodeInteger(0)), Tlv(0x04, Encoding.UTF8.GetBytes(community)), pdu));
		}

		/// <summary>
		/// The variables of a GetResponse to request id, none when it reports an error; null when
		/// the data is no answer to that request.
		/// </summary>
		public static List<KeyValuePair<string, string>> Decode(byte[] data, int length, int id)
		{
			try
			{
				int position = 0;
				BerReader message = new BerReader(data, ref position, length, 0x30);
				message.Next(0x02);
				message.Next(0x04);
				BerReader pdu = message.Nested(GetResponse);
				if (pdu.Integer() != id)
				{
					return null;
				}
				bool error = pdu.Integer() != 0;
				pdu.Integer();
				BerReader list = pdu.Nested(0x30);
				List<KeyValuePair<string, string>> binds = new List<KeyValuePair<string, string>>();
				while (!error && !list.AtEnd)
				{
					BerReader bind = list.Nested(0x30);
					string oid = DecodeOid(bind.Next(0x06));
					binds.Add(new KeyValuePair<string, string>(oid, bind.Value()));
				}
				return binds;
			}
			catch (InvalidDataException)
			{
				return null;
			}
		}

		private static byte[] Tlv(byte type, byte[] content)
		{
			List<byte> result = new List<byte> { type };
			if (content.Length < 0x80)
			{
				result.Add((byte) content.Length);
			}
			else
			{
				byte[] length = BitConverter.GetBytes(content.Length);
				Array.Reverse(length);
				int skip = 0;
				while (length[skip] == 0)
				{
					skip++;
				}
				result.Add((byte) (0x80 | (4 - skip)));
				for (int i = skip; i < 4; i++)
				{
					result.Add(length[i]);
				}
			}
			result.AddRange(content);
			return result.ToArray();
		}

		private static byte[] Concat(params byte[][] parts)
		{
			List<byte> result = new List<byte>();
			foreach (byte[] part in parts)
			{
				result.AddRange(part);
			}
			return result.ToArray();
		}

		private static byte[] EncodeInteger(long value)
		{
			List<byte> bytes = new List<byte>();
			do
			{
				bytes.Insert(0, (byte) value);
				value >>= 8;
			}
			while (!((value == 0 && (bytes[0] & 0x80) == 0) || (value == -1 && (bytes[0] & 0x80) != 0)));
			return bytes.ToArray();
		}

		private static byte[] EncodeOid(string oid)
		{
			string[] parts = oid.Trim('.').Split('.');
			List<byte> bytes = new List<byte> { (byte) (int.Parse(parts[0]) * 40 + int.Parse(parts[1])) };
			for (int i = 2; i < parts.Length; i++)
			{
				uint value = uint.Parse(parts[i]);
				List<byte> sub = new List<byte> { (byte) (value & 0x7F) };
				while ((value >>= 7) != 0)
				{
					sub.Insert(0, (byte) (0x80 | (value & 0x7F)));
				}
				bytes.AddRange(sub);
			}
			return bytes.ToArray();
		}

		private static string DecodeOid(byte[] bytes)
		{
			if (bytes.Length == 0)
			{
				throw new InvalidDataException();
			}
			StringBuilder oid = new StringBuilder();
			oid.Append(Math.Min(bytes[0] / 40, 2)).Append('.').Append(bytes[0] - Math.Min(bytes[0] / 40, 2) * 40);
			ulong value = 0;
			for (int i = 1; i < bytes.Length; i++)
			{
				value = (value << 7) | (uint) (bytes[i] & 0x7F);
				if ((bytes[i] & 0x80) == 0)
				{
					oid.Append('.').Append(value);
					value = 0;
				}
			}
			return oid.ToString();
		}

		/// <summary>Reads the TLVs inside one constructed BER value.</summary>
		private class BerReader
		{
			private readonly byte[] data;
			private int position;
			private readonly int end;

			public BerReader(byte[] data, ref int position, int limit, byte type)
			{
				this.data = data;
				byte[] content = Read(data, ref position, limit, type, out this.position);
				this.end = this.position + content.Length;
			}

			public bool AtEnd
			{
				get { return this.position >= this.end; }
			}

			public BerReader Nested(byte type)
			{
				return new BerReader(this.data, ref this.position, this.end, type);
			}

			/// <summary>Content of the next TLV, which must be of the given type (0 takes any type).</summary>
			public byte[] Next(byte type)
			{
				int start;
				return Read(this.data, ref this.position, this.end, type, out start);
			}

			public long Integer()
			{
				return ToInteger(this.Next(0x02));
			}

			/// <summary>The next value as text, for the types an agent answers with.</summary>
			public string Value()
			{
				byte type = (this.position < this.end) ? this.data[this.position] : (byte) 0;
				byte[] content = this.Next(0);
				switch (type)
				{
					case 0x02:
						return ToInteger(content).ToString();
					case 0x04:
						return Encoding.UTF8.GetString(content);
					case 0x06:
						return DecodeOid(content);
					case 0x40:
						return (content.Length == 4) ? new IPAddress(content).ToString() : string.Empty;
					case 0x41:
					case 0x42:
					case 0x43:
						return ((ulong) ToInteger(content) & 0xFFFFFFFFul).ToString();
					default:
						return string.Empty;
				}
			}

			private static long ToInteger(byte[] content)
			{
				if (content.Length == 0 || content.Length > 8)
				{
					throw new InvalidDataException();
				}
				long value = (sbyte) content[0];
				for (int i = 1; i < content.Length; i++)
				{
					value = (value << 8) | content[i];
				}
				return value;
			}

			private static byte[] Read(byte[] data, ref int position, int limit, byte type, out int start)
			{
				if (position + 2 > limit || (type != 0 && data[position] != type))
				{
					throw new InvalidDataException();
				}
				int length = data[position + 1];
				position += 2;
				if ((length & 0x80) != 0)
				{
					int count = length & 0x7F;
					if (count == 0 || count > 3 || position + count > limit)
					{
						throw new InvalidDataException();
					}
					length = 0;
					for (int i = 0; i < count; i++)
					{
						length = (length << 8) | data[position++];
					}
				}
				if (position + length > limit)
				{
					throw new InvalidDataException();
				}
				start = position;
				byte[] content = new byte[length];
				Array.Copy(data, position, content, 0, length);
				position += length;
				return content;
			}
		}
	}
}

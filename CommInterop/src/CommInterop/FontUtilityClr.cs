namespace CommInterop
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net.Sockets;
	using System.Text;

	/// <summary>
	/// Lists and deletes the fonts a printer keeps on its disk, over PJL on TCP 9100: PCL fonts in
	/// 0:\pcl\fonts, PCL macros in 0:\pcl\macros and PostScript fonts in 0:\fonts, the folders the
	/// controller downloads into. A printer that does not answer gives an empty list.
	/// </summary>
	public class FontUtilityClr
	{
		private const int PjlPort = 9100;
		private const int Timeout = 5000;
		private const string UEL = "\x1B%-12345X";
		private const string FileNotFound = "FILEERROR=32003";
		private static readonly string[] Folders = { "0:\\pcl\\fonts", "0:\\pcl\\macros", "0:\\fonts" };
		private static readonly FontDataClr.SupportedPDLType[] FolderPDLs =
		{
			FontDataClr.SupportedPDLType.PCL, FontDataClr.SupportedPDLType.PCLMacro, FontDataClr.SupportedPDLType.PS
		};
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		/// <summary>The fonts on the printer's disk, Index 1..n in list order; never null.</summary>
		public FontListClr GetPrinterFontListClr(string ipAddress, int startingIndex, int flashIndex, int nameIndex)
		{
			return ReadFonts(ipAddress, new List<string>());
		}

		/// <summary>Deletes the font with this Index of the list; 0 on success.</summary>
		public int DeleteFontClr(string ipAddress, int index)
		{
			List<string> paths = new List<string>();
			ReadFonts(ipAddress, paths);
			if (index < 1 || index > paths.Count)
			{
				return -1;
			}
			string path = paths[index - 1];
			string folder = path.Substring(0, path.LastIndexOf('\\'));
			List<string> answers = Pjl(ipAddress, "@PJL FSDELETE NAME=\"" + path + "\"\r\n" + DirList(folder), 1);
			if (answers.Count == 1 && answers[0].IndexOf("FILEERROR", StringComparison.OrdinalIgnoreCase) < 0
				&& !FileNames(answers[0]).Contains(path.Substring(folder.Length + 1)))
			{
				return 0;
			}
			return 1;
		}

		private static FontListClr ReadFonts(string ipAddress, List<string> paths)
		{
			FontListClr list = new FontListClr();
			StringBuilder commands = new StringBuilder();
			foreach (string folder in Folders)
			{
				commands.Append(DirList(folder));
			}
			List<string> answers = Pjl(ipAddress, commands.ToString(), Folders.Length);
			// A printer whose PJL file access is off answers FILEERROR other than file not found
			// (a folder not made yet): its fonts can't be listed.
			list.SetFontsNotApplicable(answers.Exists(a => a.IndexOf("FILEERROR", StringComparison.OrdinalIgnoreCase) >= 0
				&& a.IndexOf(FileNotFound, StringComparison.OrdinalIgnoreCase) < 0));
			for (int i = 0; i < answers.Count; i++)
			{
				foreach (string name in FileNames(answers[i]))
				{
					FontDataClr font = new FontDataClr();
					int id;
					font.FontName = name;
					font.CopyRight = string.Empty;
					// A macro is stored under its ID.
					font.FontID = (FolderPDLs[i] == FontDataClr.SupportedPDLType.PCLMacro && int.TryParse(name, out id)) ? id : -2;
					font.Index = list.Count + 1;
					font.SupportedPDL = FolderPDLs[i];
					font.SupportedStorage = FontDataClr.SupportedStorageType.HDD;
					font.SupportedPersistence = FontDataClr.SupportedPersistenceType.Permanent;
					list.Add(font);
					paths.Add(Folders[i] + "\\" + name);
					if (font.SupportedPDL == FontDataClr.SupportedPDLType.PS)
					{
						list.IncrementPSFontsCount();
					}
					else if (font.SupportedPDL == FontDataClr.SupportedPDLType.PCL)
					{
						list.IncrementPCLFontsCount();
					}
				}
			}
			return list;
		}

		private static string DirList(string folder)
		{
			return "@PJL FSDIRLIST NAME=\"" + folder + "\" ENTRY=1 COUNT=65535\r\n";
		}

		/// <summary>The files of an FSDIRLIST answer ("name TYPE=FILE SIZE=n" lines); none on FILEERROR.</summary>
		private static List<string> FileNames(string answer)
		{
			List<string> names = new List<string>();
			foreach (string line in answer.Split('\r', '\n'))
			{
				int type = line.IndexOf(" TYPE=FILE", StringComparison.OrdinalIgnoreCase);
				if (type > 0 && !line.StartsWith("@PJL", StringComparison.OrdinalIgnoreCase))
				{
					names.Add(line.Substring(0, type));
				}
			}
			return names;
		}

		/// <summary>
		/// Sends the PJL commands as one job and returns the first answers, each up to its form
		/// feed; fewer when the printer closes, refuses or stays silent past the timeout.
		/// </summary>
		private static List<string> Pjl(string ipAddress, string commands, int answerCount)
		{
			List<string> answers = new List<string>();
			try
			{
				using (TcpClient client = new TcpClient())
				{
					IAsyncResult connect = client.BeginConnect(ipAddress, PjlPort, null, null);
					if (!connect.AsyncWaitHandle.WaitOne(Timeout))
					{
						return answers;
					}
					client.EndConnect(connect);
					client.ReceiveTimeout = Timeout;
					client.SendTimeout = Timeout;
					NetworkStream stream = client.GetStream();
					byte[] request = Latin1.GetBytes(UEL + "@PJL\r\n" + commands + UEL);
					stream.Write(request, 0, request.Length);
					StringBuilder answer = new StringBuilder();
					byte[] buffer = new byte[4096];
					int read;
					while (answers.Count < answerCount && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
					{
						foreach (char c in Latin1.GetString(buffer, 0, read))
						{
							if (c == '\f')
							{
								answers.Add(answer.ToString());
								answer.Clear();
							}
							else
							{
								answer.Append(c);
							}
						}
					}
				}
			}
			catch (Exception e) when (e is SocketException || e is IOException || e is ArgumentException)
			{
				// No printer, or it stopped answering: the answers so far.
			}
			return answers;
		}
	}
}

/*
 * Reads the child entries of a version-info block into Items. Each entry is three header words, a
 * Unicode key, DWORD padding and a value. It becomes an OtherVersionEntry, marked binary when its
 * type word is 0.
 */
using System.Collections.Generic;
using System.IO;

namespace PETranslator.Resource
{
	/// <summary>
	/// 其他的可变块，其中包括WindowsCE和Custom，因文档不全，不太了解相关细节
	/// </summary>
	public class OtherVersionInfo : IVersionInfoBlock
	{
		private string key;
		public string Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}
		private bool isBinary ;
		/// <summary>
		/// 是否是以二进制 值保存。此项在现在版本中式字符串
		/// </summary>
		public bool IsBinary
		{
			get
			{
				return isBinary;
			}
			set
			{
				isBinary = value;
			}
		}
		private List<OtherVersionEntry> items  = new List<OtherVersionEntry> ();
		public List<OtherVersionEntry> Items
		{
			get
			{
				return items;
			}
		}
		public OtherVersionInfo(bool isBin,string k)
		{
			key = k;
			isBinary = isBin;
		}
		public void LoadChildren(System.IO.BinaryReader br, int leftBytes)
		{
			while (leftBytes > 0)
			{
				ushort wLength = br.ReadUInt16();
				ushort wValueLength = br.ReadUInt16();
				ushort wType = br.ReadUInt16();
				// Six bytes is the size of the three header words, so a shorter length cannot
				// describe a valid entry.
				if (wLength < 6)
					throw new InvalidDataException("Invalid version entry length.");

				string szKey = Common.GetUnicodeString(br);
				leftBytes -= Common.AlignToDword(br.BaseStream);

				// For text entries the value length counts UTF-16 characters, so it is doubled
				// into bytes: 5 characters give 10 bytes. Binary entries (type 0) count bytes
				// directly.
				int valLength = wType == 0 ? wValueLength : wValueLength << 1;
				// The length is checked before allocating, so a corrupt length cannot demand more
				// bytes than remain in the stream.
				if (valLength > br.BaseStream.Length - br.BaseStream.Position)
					throw new InvalidDataException("Version entry value exceeds the available data.");
				byte[] lpVal = new byte[valLength];
				br.Read(lpVal, 0, lpVal.Length);

				leftBytes -= wLength;
				// Realigning after the value keeps the next entry's header on a DWORD boundary.
				Common.AlignToDword(br.BaseStream);

				OtherVersionEntry newEntry = new OtherVersionEntry(wType == 0, szKey, lpVal);
				items.Add(newEntry);
			}
		}
	}
}

/*
 * Wraps the raw bytes of one icon resource and exposes them as an Icon, as a Bitmap converted
 * lazily from that Icon, and as a single-image .ico file written by Save(Stream). Dispose releases
 * both the icon and the cached bitmap, after which Bitmap returns null and Save(Stream) throws.
 * The XML Save and Load both throw.
 */
using System;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml;
using System.Security.Permissions;

namespace PETranslator.ResWrapper
{
	public partial class IconWrapper:IDisposable,IResourceDataWrapper
	{
		byte[] data;
		static SecurityPermission win32Permission;

		unsafe static IconWrapper()
		{
			// Built in the static constructor because it names typeof(byte*), which needs the
			// unsafe context.
			_tArgsCreateIcon=new Type[]{typeof(byte*),typeof(int),typeof(bool),typeof(int),typeof(int),typeof(int),typeof(int)};
			win32Permission=new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
		}

		Icon ico;
		Bitmap bitmap;
		public Icon Icon
		{
			get{
				return ico;
			}
		}

		public Bitmap Bitmap
		{
			get
			{
				// The bitmap is converted once and cached; after Dispose, ico is null, so this
				// returns null instead of converting again.
				if(bitmap==null&&ico!=null)
				{
					bitmap=ico.ToBitmap();
				}
				return bitmap;
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~IconWrapper()
		{
			Dispose(false);
		}

		/// <summary>
		/// Both disposal paths release the same objects, and setting each field to null makes a
		/// second call do nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(ico!=null)
			{
				ico.Dispose();
				ico=null;
			}

			if(bitmap!=null)
			{
				bitmap.Dispose();
				bitmap=null;
			}
		}

		#endregion
		/// <summary>
		/// Writes a single-image .ico file: a 6-byte ICONDIR, one 16-byte ICONDIRENTRY, then the
		/// raw resource bytes. Throws ObjectDisposedException once Dispose has cleared the icon.
		/// </summary>
		public void Save(System.IO.Stream stream)
		{
			if(ico!=null)
			{
				System.IO.BinaryWriter writer=new System.IO.BinaryWriter(stream);
				// ICONDIR fields: reserved 0, type 1 for an icon, and an image count of 1.
				writer.Write((Int16)0);
				writer.Write((Int16)1);
				Int16 palCount=1;
				writer.Write(palCount);
				int sz=Marshal.SizeOf(typeof(ICONDIRENTRY));
				ICONDIRENTRY ide=new ICONDIRENTRY();
				// The casts keep only the low byte, so a 256-pixel side becomes 0, which the .ico
				// format reads as 256.
				ide.bWidth=(byte)ico.Width;
				ide.bHeight=(byte)ico.Height;
				ide.bColorCount=0;
				ide.bReserved=0;
				ide.wPlanes=0;
				ide.wBitCount=8;
				ide.dwBytesInRes=this.data.Length;
				// 0x16 is 22 bytes, the 6-byte header plus the one 16-byte entry, so the image
				// starts right after the directory.
				ide.dwImageOffset=0x16;
				writer.Write(ide.bWidth);
				writer.Write(ide.bHeight);
				writer.Write(ide.bColorCount);
				writer.Write(ide.bReserved);
				writer.Write(ide.wPlanes);
				writer.Write(ide.wBitCount);
				writer.Write(ide.dwBytesInRes);
				writer.Write(ide.dwImageOffset);
				stream.Write(this.data,0,this.data.Length);
			}
			else
				throw new ObjectDisposedException("Icon");
		}

		#region IResourceDataWrapper Members

		public string FileFilter
		{
			get{
				return "图标文件(*.ico)|*.ico";
			}
		}

		public byte[] SourceData
		{
			get
			{
				return this.data;
			}
		}

		public byte[] GetData()
		{
			return this.data;
		}

		public bool CanSave
		{
			get
			{
				return false;
			}
		}

		public void Save(System.Xml.XmlWriter writer)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void Load(System.Xml.XmlReader reader)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		private bool isCopy=false;

		public bool IsCopy
		{
			get
			{
				return isCopy;
			}
		}

		public object MakeCopy(LanguageDirectoryEntry lang)
		{
			// Marked as a copy so that IsCopy reports true on the new wrapper.
			IconWrapper copy=new IconWrapper(this.data);
			copy.isCopy=true;
			return copy;
		}

		

		#endregion

		#region IResourceDataWrapper Members

		private bool isDirty=false;

		public bool Dirty
		{
			get
			{
				return this.isDirty;
			}
			set
			{
				this.isDirty=value;
			}
		}

		#endregion

		static readonly Type[] _tArgsCreateIcon;

	}
}

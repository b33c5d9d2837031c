/*
 * Holds one accelerator table entry: its flags, key code and command ID, taken as given by the
 * constructor and changeable through the properties.
 */
using System;

namespace PETranslator.ResWrapper
{
	public class AccelTableEntry
	{
		#region Static strings
		/// <summary>
		/// 按控制状态描述
		/// </summary>
		private static string[] controls = new string[] 
			{
				 "无",
				 "CONTROL"
			};
		#endregion
		#region members
		/// <summary>
		/// 加速键标志
		/// </summary>
		private AccelFlags flags;
		/// <summary>
		/// 键码
		/// </summary>
		private ushort keyCode;
		/// <summary>
		/// 对应命令的标识
		/// </summary>
		private ushort id;
		#endregion
		#region ctor
		/// <summary>
		/// No values are checked here, so any flag combination or key code is stored as it is.
		/// </summary>
		public AccelTableEntry(AccelFlags flag, ushort keyCode, ushort id)
		{
			this.flags = flag;
			this.keyCode = keyCode;
			this.id = id;
		}
		#endregion
		#region Public Properties
		public AccelFlags Flags
		{
			get
			{
				return flags;
			}
			set
			{
				flags = value;
			}
		}
		public ushort KeyCode
		{
			get
			{
				return keyCode;
			}
			set
			{
				keyCode = value;
			}
		}
		public ushort Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}
		#endregion
	}
}

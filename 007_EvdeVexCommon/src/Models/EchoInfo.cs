using System;

namespace EvdeVex.Common.Models
{
	/// <summary>
	/// yuvData is a raw pointer; nothing here allocates or frees it, so its owner must keep it
	/// valid while this object is used.
	/// </summary>
	public class EchoInfo
	{
		#region 属性

		/// <summary>
		/// 屏幕Session编号；
		/// </summary>
		public int SessionID { get; set; }

		/// <summary>
		/// 屏幕回声数据；
		/// </summary>
		public IntPtr yuvData { get; set; }

		/// <summary>
		/// 屏幕回声数据宽度；
		/// </summary>
		public int Width { get; set; }

		/// <summary>
		/// 屏幕回声数据高度；
		/// </summary>
		public int Height { get; set; }

		#endregion

	}
}

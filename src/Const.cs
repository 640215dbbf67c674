using System;
using System.Collections;

namespace brametra
{
	/// <summary>
	/// 页面共用的常量表
	/// </summary>
	public class Const
	{
		/// <summary>
		/// 控件名 → 序号对照表（Production/Print/efficiency01 首次使用时建立）
		/// </summary>
		public static Hashtable Controllist;
	}
}

/*
 * Static helpers find a toolbar button by its text or its ID, and switch a button's enabled state
 * together with a greyed image file name. An instance method tests whether every comma-separated
 * item of one string also occurs in another. EnableToolbarButtonByID finds its button through
 * GetButtonIndexByID, so both use the same exact-type match.
 */
using System;
using System.Collections;


namespace brametra.PlanManage.MrpManage
{
	public class MrpClass
	{
		public MrpClass()
		{
		}
		#region 选择被点击的控件
		/// <summary>
		/// 得到某个按钮在按钮列表中的索引
		/// </summary>
		/// <param name="collection">Toolbar.Items</param>
		/// <param name="text">Toolbar中ToolbarButton的text属性</param>
		/// <returns></returns>
		 public static int GetButtonIndex(Microsoft.Web.UI.WebControls.ToolbarItemCollection collection,string text)
		{			
			// Scans from the front, so the first matching button wins. The type name must match
			// exactly, so items of any other type, subclasses included, are passed over. -1 means
			// no match.
			for(int i=0;i<collection.Count;i++)
			{
				if (collection[i].GetType().ToString()=="Microsoft.Web.UI.WebControls.ToolbarButton" &&
					((Microsoft.Web.UI.WebControls.ToolbarButton)collection[i]).Text==text)
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// 通过ID属性得到某个按钮在按钮列表中的索引
		/// </summary>
		/// <param name="collection">Toolbar.Items</param>
		/// <param name="ID">Toolbar中ToolbarButton的ID属性</param>
		/// <returns></returns>
		public static int GetButtonIndexByID(Microsoft.Web.UI.WebControls.ToolbarItemCollection collection,string ID)
		{			
			for(int i=0;i<collection.Count;i++)
			{
				if (collection[i].GetType().ToString()=="Microsoft.Web.UI.WebControls.ToolbarButton" &&
					((Microsoft.Web.UI.WebControls.ToolbarButton)collection[i]).ID==ID)
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// 控制某个按钮的可用性,不可用时图片文件名带"_."
		/// </summary>
		/// <param name="toolbar">Toolbar</param>
		/// <param name="ID">ToolbarButton的ID属性</param>
		/// <param name="enable">ToolbarButton的可用性属性</param>
		public static void EnableToolbarButtonByID(Microsoft.Web.UI.WebControls.Toolbar toolbar,string ID,bool enable)
		{
			int Index=MrpClass.GetButtonIndexByID(toolbar.Items,ID);
			// An ID that is not found leaves the toolbar unchanged.
			if (Index==-1)
			{
				return;
			}
			Microsoft.Web.UI.WebControls.ToolbarButton EnableTbn =(Microsoft.Web.UI.WebControls.ToolbarButton)toolbar.Items[Index];
			EnableTbn.Enabled=enable;
			if (EnableTbn.Enabled)
			{
				// Enabling removes every "_." from the file name, so dir/save_.gif becomes
				// dir\save.gif. The path is rebuilt with a backslash, so a name with no directory
				// part gets a leading backslash.
				EnableTbn.ImageUrl = System.IO.Path.GetDirectoryName(EnableTbn.ImageUrl) + "\\" + System.IO.Path.GetFileName(EnableTbn.ImageUrl).Replace("_.","."); 
			}
			else
			{
				// The guard stops a second disable from adding the suffix twice. Replace changes
				// every dot, so a.b.gif becomes a_.b_.gif.
				if (System.IO.Path.GetFileName(EnableTbn.ImageUrl).IndexOf("_.")==-1)
				{
					EnableTbn.ImageUrl = System.IO.Path.GetDirectoryName(EnableTbn.ImageUrl) + "\\" + System.IO.Path.GetFileName(EnableTbn.ImageUrl).Replace(".","_.");
				}
			}
		}
		
		#endregion

		#region 数据字符串运算
			/// <summary>
			/// 判断strSource里面出现的内容是否都在strObject中出现过，出现过返回true,
			/// 否则返回false。比如strScource是"CPU包装盒,硬台包装盒",strObject是"CPU包装盒,硬台包装盒,XP包装盒",则返回true;
			/// 如果strObject是空,则返回true;
			/// 如果strSource是"CPU包装盒,硬台包装盒,ME包装盒",strObject是"CPU包装盒,硬台包装盒,XP包装盒",则返回false.
			/// </summary>
			/// <param name="strSource"></param>
			/// <param name="strObject"></param>
			/// <returns></returns>
			public bool BlurCompare(string strSource,string strObject) 
			{
			//如果strObject是空，则返还true
			if (strObject.Trim()=="") return true;
			
			//如果strSource是空，但是strObject不为空，则返还false
			if (strSource.Trim()=="") return false;
			
			// Both lists are split on commas and each item is trimmed. So "A, B" against "B ,A,C"
			// gives true, and order and duplicates do not matter. A null argument throws at Trim.
			string[] strSourceArray=strSource.Split(',');
			string[] strContainerArray=strObject.Split(',');
			ArrayList array=new ArrayList();
			foreach(string item in strContainerArray)
				array.Add(item.Trim());
					
			foreach(string item in strSourceArray)
			{
				if (!array.Contains(item.Trim())) return false;
			}
			return true;
		}
		#endregion
	}
}

/*
 * A base user control that, once Initialiaze is called, reads the user ID and menu number from
 * session state, lets subscribers to SetMenuNO adjust that number, and loads the matching
 * position-menu DataSet. It also exposes application-relative paths built by UIUtil, plus table
 * and image-directory values that callers can set.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data.SqlClient;

namespace brametra.CustomControl
{
	public class Control_Brametra : System.Web.UI.UserControl
	{
		#region 内部变量

		public delegate void dlgtSetMenuNO(Control_Brametra ucThis);
		protected ZenberiaDataBase db = new ZenberiaDataBase();
		protected Command cmm = new Command();
		protected DatabaseCenter_Brametra theDBCenter = new DatabaseCenter_Brametra();

		protected System.Data.DataSet dsPositionMenu;
		protected string sUserID;
		public int nMenuNO;
		protected bool bCommitted = true;

		#endregion

		#region 委托

		public event dlgtSetMenuNO SetMenuNO;

		#endregion

		
		#region 属性区

		//获得本用户控件实例化之后所在的窗体ID
		public string FormID 
		{
			// Climbs the parent chain to the first control whose runtime type name is exactly
			// HtmlForm and returns its ID. It returns null when the control has no parent or no
			// such ancestor exists.
			get
			{
				if( this.Parent!=null )
				{
					Control oneParent = this.Parent;
					while( oneParent!=null && ((System.Object)oneParent).GetType().Name != "HtmlForm" )
						oneParent = oneParent.Parent;
	
					return oneParent != null ? oneParent.ID : null;	
				}

				return null;
			}
		}

		protected string ImagePath 
		{
			get
			{
				return UIUtil.GetImagePath(Request);
			}
		}
		protected string CommonUtilPath 
		{
			get
			{
				return UIUtil.GetCommonUtilPath(Request);
			}
		}
		protected string CustomCtrlPath 
		{
			get
			{
				return UIUtil.GetCustomCtrlPath(Request);
			}
		}
		protected string WebPrintPath 
		{
			get
			{
				return UIUtil.GetWebPrintPath(Request);
			}
		}
		protected string ApplicationPath
		{
			get
			{
				return Request.ApplicationPath;
			}
		}

		#endregion

		protected void Initialiaze()
		{
			sUserID = (string)Session["uid"];
			nMenuNO = (int)Session["nMenuNO"];//菜单号
			// Handlers run after nMenuNO is read from the session but before GetPositionMenu is
			// called, so a handler can overwrite nMenuNO and the DataSet is then loaded for the
			// handler's value.
			if (SetMenuNO!=null)
				SetMenuNO(this);
			dsPositionMenu=db.GetPositionMenu(sUserID,nMenuNO);//创建DataSet
		}

		protected string sClientScript;

		//此控件捆绑的数据库名称
		protected string sTableName;
		public string RelatedTableName
		{
			set
			{
				sTableName = value;
			}
			get
			{
				return sTableName;
			}
		}

		//控件图片所在路径
		protected string sImageDirectory;
		public string ImageDirectory
		{
			set
			{
				sImageDirectory = value;
			}
			get
			{
				return sImageDirectory;
			}
		}
		
	}
}

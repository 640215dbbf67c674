/*
 * Base page giving derived pages shared data objects, a session-driven Initialiaze, hidden-field
 * round-tripping in PreRender, and path properties built from the current request through UIUtil.
 */
namespace brametra{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.Security;
	
	/// <summary>
	///		Page_Brametra 的摘要说明。
	/// </summary>
	public class Page_Brametra : System.Web.UI.Page {
        protected System.Data.DataSet dsPositionMenu;

		protected ZenberiaDataBase db = new ZenberiaDataBase();
		protected Command cmm = new Command();	
		protected DatabaseCenter_Brametra theDBCenter = new DatabaseCenter_Brametra();
		/// <summary>
		/// Left true, PreRender clears sAction. A derived page sets it to false to carry the posted
		/// action into the next request.
		/// </summary>
		protected bool bCommitted = true;

        protected string sUserID;
        protected int nMenuNO;
        protected string sClientScript;

        protected string sTableName;

        protected string sImageDirectory;
        // 通用的初始化工作
        protected void Initialiaze(){
            sUserID = (string)Session["uid"];
            nMenuNO = (int)Session["nMenuNO"];
            dsPositionMenu = db.GetPositionMenu(sUserID, nMenuNO);
        }
		private void Page_Load(object sender, System.EventArgs e){
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e){
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender   += new System.EventHandler(this.Page_Brametra_PreRender);
		}
		#endregion
		private void Page_Brametra_PreRender(object sender, System.EventArgs e){
			// bConfirmed is echoed back unchanged on every render so the client keeps its
			// confirmation state.
			RegisterHiddenField("bConfirmed",Request["bConfirmed"]);
			if(bCommitted){			
				RegisterHiddenField("sAction","");
			}
			else{
				RegisterHiddenField("sAction",Request["sAction"]);
			}
		}
		protected string ImagePath{
			get{
                return brametra.UIUtil.GetImagePath(this.Request);
			}
		}
		protected string CommonUtilPath{
			get{
                return brametra.UIUtil.GetCommonUtilPath(this.Request);
			}
		}
		protected string CustomCtrlPath{
			get{
                return brametra.UIUtil.GetCustomCtrlPath(this.Request);
			}
		}
        protected string WebPrintPath {
            get {
                return UIUtil.GetWebPrintPath(this.Request);
            }
        }
		protected string ApplicationPath{
			get{
				return this.Request.ApplicationPath;
			}
		}
	}
}

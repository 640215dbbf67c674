/*
 * Builds the condition form of the framed query screen. Double-clicking a range box posts a flag
 * that makes the next load open a picker dialog. Values the pickers leave in Session under
 * ChooseID and ChooseDate are copied into the boxes and then removed. When Session["Query"] is
 * "Left", which mpsquery_top sets, the inputs are validated and saved as a Hashtable in
 * Session["Condition"] with Event set to ShowAll. The right frame's form is then submitted so its
 * page reloads with the filter. PreRender writes the flags back as hidden fields for the client
 * script.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MpsManage
{
	/// <summary>
	/// mpsquery_left 的摘要说明.
	/// </summary>
	public class mpsquery_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		/// <summary>
		/// Start and end of the ID range; both are filled together from the two-element
		/// Session["ChooseID"] array.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtStartID;
		protected System.Web.UI.WebControls.TextBox txtEndID;
		protected System.Web.UI.WebControls.TextBox txtDateStart;
		protected System.Web.UI.WebControls.TextBox txtDateEnd;
		protected System.Web.UI.WebControls.TextBox txtUserID;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            //开始编码编码(不要删除这条注释,为模板代码生成器保留代码插入点)//

            //为某些控件加入属性//
            txtStartID.Attributes.Add("ondblclick","idDblclick();");
            txtEndID.Attributes.Add("ondblclick","idDblclick();");
            txtDateStart.Attributes.Add("ondblclick", "dateDblclick();");
            txtDateEnd.Attributes.Add("ondblclick", "dateDblclick();");
  
            // The flag arrives through the posted idvalue hidden field. The startup script sets it
            // back to "null" in the browser, so a later postback without a new double-click does
            // not reopen the dialog.
            if(Request["idvalue"]=="true")
            {
                JSUtil.ExecuteStartup(this,"document.all.idvalue.value = \"null\"");
                JSUtil.OpenDialog(this,"mpsmanage_mater_dialog.aspx",680,480,"mpsquery_left");
            }

            if (Session["ChooseID"] != null)
            {
                // Session["ChooseID"] must be a string array of at least two items: item 0 goes to
                // the start box and item 1 to the end box. It is removed afterwards so the pick is
                // applied once.
                txtStartID.Text = ((string[])Session["ChooseID"])[0].ToString().Trim();
                txtEndID.Text = ((string[])Session["ChooseID"])[1].ToString().Trim();
                Session.Remove("ChooseID");
            }
           
            // The date flag is reset the same way as idvalue before the date dialog opens.
            if(Request["datevalue"]=="true")
            {
                JSUtil.ExecuteStartup(this,"document.all.datevalue.value = \"null\"");
                JSUtil.OpenDialog(this,"mpsdate_dialog.aspx",230,215,"mpsquery_left");
            }

            if(Request["datevalue"]=="false")
            {
                JSUtil.ExecuteStartup(this,"document.all.datevalue.value = \"null\"");
                JSUtil.OpenDialog(this,"mpsdate_dialog.aspx",230,215,"mpsquery_left");
            }
            // One picked date fills the range in order. An empty start is filled first, then an
            // empty end. When both are set, the new date becomes the start and the end is cleared.
            // Example: start A, end empty, pick B gives A to B; picking C next gives start C and
            // an empty end.
            if(Session["ChooseDate"]!=null)
            {
                if(txtDateStart.Text.Trim()=="")
                {
                    txtDateStart.Text=Session["ChooseDate"].ToString();
                }
                else
                {
                    if(txtDateEnd.Text.Trim()=="")
                    {
                        txtDateEnd.Text = Session["ChooseDate"].ToString();
                    }
                    else
                    {
                        txtDateStart.Text = Session["ChooseDate"].ToString();
                        txtDateEnd.Text = null;

                    }
                }
                Session.Remove("ChooseDate");
            }
            // Query is removed only when validation fails or its value isn't "Left"; on success it
            // stays set.
            if (Session["Query"] != null)
            {
                if (Session["Query"].Equals("Left"))
                {
                    if (CheckContent())
                    {
                        // Event must be in Session before the right frame is submitted, because
                        // mpsquery_right reads and clears it during its Load.
                        Session.Add("Event", "ShowAll");
                        AddCondition();
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_right\"].mpsquery_right");
                    }
                    else
                    {
                        Session.Remove("Query");
                    }
                }
                else
                {
                    Session.Remove("Query");
                }
            }
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.mpsquery_left_PreRender);
		}
		#endregion

		private void mpsquery_left_PreRender(object sender, System.EventArgs e)
		{
			//在网页显示时传入页面服务器端

			RegisterHiddenField("idvalue",Request["idvalue"]);//物料编码输入框是否被双击
 
			RegisterHiddenField("datevalue",Request["datevalue"]);//日期双击
			
		}
		/// <summary>
		/// The keys must match what mpsquery_right.PlanTable reads: StartID, EndID, StartDate,
		/// EndDate and UserID. An empty UserID adds no planner filter there.
		/// </summary>
		private void AddCondition()
		{
			//把当前页面控件的值添加到HashTable对象中//
			Hashtable aHashTable = new Hashtable();
			aHashTable["StartID"]=this.txtStartID.Text.Trim();
			aHashTable["EndID"]=this.txtEndID.Text.Trim();
			aHashTable["StartDate"]=this.txtDateStart.Text.Trim();
			aHashTable["EndDate"]=this.txtDateEnd.Text.Trim();
			aHashTable["UserID"]=this.txtUserID.Text.Trim();

			Session.Add("Condition",aHashTable);
		}
		/// <summary>
		/// Returns true only when all four range boxes are non-blank, both dates pass
		/// DateTime.Parse, and the start is not after the end. UserID is optional. Every failure
		/// shows an alert except the last catch, which fails silently.
		/// </summary>
		private bool CheckContent()
		{
			//日期			
			if(this.txtDateStart.Text.Trim()=="" || this.txtDateEnd.Text.Trim()=="" || this.txtStartID.Text.Trim()=="" || this.txtEndID.Text.Trim()=="")
			{
				JSUtil.Alert(this,"内容不可为空");
				return false;
			}
			try
			{
				DateTime aDate=DateTime.Parse(this.txtDateStart.Text.Trim());
			}
			catch
			{
				//转化失败,通知用户输入错误//
				JSUtil.Alert(this,"无效的日期格式");
				return false;
			}
			try
			{
				DateTime aDate=DateTime.Parse(this.txtDateEnd.Text.Trim());
			}
			catch
			{
				//转化失败,通知用户输入错误//
				JSUtil.Alert(this,"无效的日期格式");
				return false;
			}
			try
			{
				// CompareTo above zero means the start is later than the end. Equal dates pass, so
				// a one-day range is accepted.
				if (DateTime.Parse(this.txtDateStart.Text.Trim()).CompareTo(DateTime.Parse(this.txtDateEnd.Text.Trim()))>0)
				{
					JSUtil.Alert(this,"开始日期不可小于结束日期");
					return false;
				}
			}
			catch
			{
				return false;
			}
            return true;
		}
	}
}

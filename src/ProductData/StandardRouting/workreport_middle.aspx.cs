/*
 * Middle frame of the work-report screen, where two radio buttons choose between a work-center
 * range and a material-number range and enable the matching From/To text boxes. A click posts back
 * at once and writes that mode's column list, key field and FilterCondition into session. A value
 * picked elsewhere arrives in Session["SelectDep"] or Session["OKOK"] and goes into the box named
 * by the clickedid query value. On a recognised Session["Event"], the range is stored in session
 * and the main frame's form is submitted.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.ProductData.StandardRouting
{
	public class workreport_middle : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButton RadioButton2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtMTo;
		protected System.Web.UI.WebControls.TextBox txtWTo;
		protected System.Web.UI.WebControls.TextBox txtMFrom;
		protected System.Web.UI.WebControls.TextBox txtWFrom;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.RadioButton RadioButton1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// Only a fresh load clears the pending command, so a stale Event from an earlier
				// visit cannot trigger a submit; postbacks keep it for the check below.
				Session["Event"] = null;
			}

			if(Session["SelectDep"] != null && Request.QueryString["clickedid"] != null)
			{
				if(Request.QueryString["clickedid"].ToString() == "txtWFrom")
				{
					txtWFrom.Text = Session["SelectDep"].ToString();
				}
				if(Request.QueryString["clickedid"].ToString() == "txtWTo")
				{
					txtWTo.Text = Session["SelectDep"].ToString();
				}
				// Cleared after use so a later request with the same clickedid does not copy the
				// old selection again.
				Session["SelectDep"] = null;
			}

			if(Session["OKOK"] != null && Request.QueryString["clickedid"] != null)
			{
				if(Request.QueryString["clickedid"].ToString() == "txtMFrom")
				{
					txtMFrom.Text = Session["OKOK"].ToString();
				}
				if(Request.QueryString["clickedid"].ToString() == "txtMTo")
				{
					txtMTo.Text = Session["OKOK"].ToString();
				}
				Session["OKOK"] = null;
			}

			// Event can only be set here on a postback, since a first load cleared it above; if
			// neither radio button is checked, nothing is stored or submitted.
			if(Session["Event"] != null)
			{
				if(Session["Event"].ToString() == "Query" || Session["Event"].ToString() == "Search" || Session["Event"].ToString() == "ShowAll" || Session["Event"].ToString() == "Filter" || Session["Event"].ToString() == "Print" || Session["Event"].ToString() == "Output" || Session["Event"].ToString() == "Setup")
				{
					if(RadioButton1.Checked)
					{
						// Session.Add overwrites an existing key, so each submit replaces the
						// previous range with the trimmed box contents.
						Session.Add("WorkCenterFrom",txtWFrom.Text.ToString().Trim());
						Session.Add("WorkCenterTo",txtWTo.Text.ToString().Trim());
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workreport_main");
					}
					else if(RadioButton2.Checked)
					{
						Session.Add("MaterielNumberForm",txtMFrom.Text.ToString().Trim());
						Session.Add("MaterielNumberTo",txtMTo.Text.ToString().Trim());
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].workreport_main");
					}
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
			// InitializeComponent runs before base.OnInit so that workreport_middle_Init is
			// already attached when the base class raises Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.RadioButton1.CheckedChanged += new System.EventHandler(this.RadioButton1_CheckedChanged);
			this.RadioButton2.CheckedChanged += new System.EventHandler(this.RadioButton2_CheckedChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.workreport_middle_Init);

		}
		#endregion

		/// <summary>
		/// Switches to work-center mode by clearing the other button, enabling only the work-center
		/// boxes and recording FilterCondition, which the toolbar page checks before opening its
		/// filter and setup dialogs.
		/// </summary>
		private void RadioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			if(RadioButton2.Checked)
			{
				RadioButton2.Checked = false;
			}
			txtMFrom.Enabled = false;
			txtMTo.Enabled = false;
			txtWFrom.Enabled = true;
			txtWTo.Enabled = true;
			Session.Add("FilterCondition","WorkCenter");

			//获取显示数据集,标题,主键
			if(RadioButton1.Checked)
			{
				// 字段总数 is the last enum member, so its value is the column count: 19 for COLName1,
				// with 物料编号 at index 0 as the key field.
				string[] werealAllField=new string[(int)COLName1.字段总数];
				for(int i=0;i<(int)COLName1.字段总数;i++)
				{	
				    werealAllField[i]=((COLName1)i).ToString().ToString();
				}
				Session.Add("AllFields_workreport",werealAllField);
				Session.Add("ShowFields_workreport",werealAllField);
				Session.Add("KeyField_workreport",werealAllField[0]);
				Session.Add("NoOrderFields_workreport","");
			}
			else if(RadioButton2.Checked)
			{
				string[] werealAllField=new string[(int)COLName2.字段总数];
				for(int i=0;i<(int)COLName2.字段总数;i++)
				{
					werealAllField[i]=((COLName2)i).ToString().ToString();	
				}
				Session.Add("AllFields_workreport",werealAllField);
				Session.Add("ShowFields_workreport",werealAllField);
				Session.Add("KeyField_workreport",werealAllField[0]);
				Session.Add("NoOrderFields_workreport","");
			}
		}

		/// <summary>
		/// Mirror of RadioButton1_CheckedChanged for material mode; because RadioButton1 is cleared
		/// just above, the field list below comes from COLName2 whenever RadioButton2 is checked.
		/// </summary>
		private void RadioButton2_CheckedChanged(object sender, System.EventArgs e)
		{
			if(RadioButton1.Checked)
			{
				RadioButton1.Checked = false;
			}
			txtWFrom.Enabled = false;
			txtWTo.Enabled = false;
			txtMFrom.Enabled = true;
			txtMTo.Enabled = true;
			Session.Add("FilterCondition","MaterielNumber");

			//获取显示数据集,标题,主键
			if(RadioButton1.Checked)
			{
				string[] werealAllField=new string[(int)COLName1.字段总数];
				for(int i=0;i<(int)COLName1.字段总数;i++)
				{	
				    werealAllField[i]=((COLName1)i).ToString().ToString();
				}
				Session.Add("AllFields_workreport",werealAllField);
				Session.Add("ShowFields_workreport",werealAllField);
				Session.Add("KeyField_workreport",werealAllField[0]);
				Session.Add("NoOrderFields_workreport","");
			}
			else if(RadioButton2.Checked)
			{
				// COLName2 has five columns before 字段总数, so five names are stored and 工作中心编号
				// becomes KeyField_workreport.
				string[] werealAllField=new string[(int)COLName2.字段总数];
				for(int i=0;i<(int)COLName2.字段总数;i++)
				{
					werealAllField[i]=((COLName2)i).ToString().ToString();	
				}
				Session.Add("AllFields_workreport",werealAllField);
				Session.Add("ShowFields_workreport",werealAllField);
				Session.Add("KeyField_workreport",werealAllField[0]);
				Session.Add("NoOrderFields_workreport","");
			}
		}

		private void workreport_middle_Init(object sender, System.EventArgs e)
		{
			// AutoPostBack makes each radio click post back so the CheckedChanged handlers run;
			// the boxes start disabled.
			RadioButton2.AutoPostBack = true;
			RadioButton1.AutoPostBack = true;
			txtWFrom.Enabled = false;
			txtWTo.Enabled = false;
			txtMFrom.Enabled = false;
			txtMTo.Enabled = false;
			// The double-click handlers are client-side functions named here; the clickedid values
			// that Page_Load accepts match these box IDs.
			txtWFrom.Attributes.Add("OnDblClick","SelectWPNumFrom()");
			txtWTo.Attributes.Add("OnDblClick","SelectWPNumTo()");
			txtMFrom.Attributes.Add("OnDblClick","SelectMaterielFrom()");
			txtMTo.Attributes.Add("OnDblClick","SelectMaterielTo()");
		}

		private enum COLName1{物料编号,工序类型,工序号,工序名称,工序内容,相关信息,生产设备编号,配备人数,准备工时,单件工时,单件机时,记数点,质量控制点,选择选项,产品配制,备注,工具,量具,模具,字段总数};
		private enum COLName2{工作中心编号,工作中心名称,所属部门,人工费用费率,制造费用费率,字段总数};
	}
}

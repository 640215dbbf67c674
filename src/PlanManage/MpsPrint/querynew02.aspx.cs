/*
 * Collects the conditions for the new-style query and hands them to querynew03. On each load,
 * Action first settles any pending date or part pick, driven by the state held in Hidden1. Then,
 * if querynew01 left the query flag in session, FillSession packs the checkbox and text values
 * into a Hashtable stored under contenct_MpsPrintquerynew02, and the querynew03 form in frame03 is
 * submitted. Picked values come back from the dialogs through the ChooseDate and publicMaterID
 * session keys.
 */
using System;
using System.Collections;

namespace brametra.PlanManage.MpsPrint
{
	/// <summary>
	/// querynew02 的摘要说明。
	/// </summary>
	public class querynew02 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBoxList CheckBoxList2;
		protected System.Web.UI.WebControls.TextBox txtRelDate;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.WebControls.TextBox txtEndPart;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.CheckBoxList CheckBoxList1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//选择数据开始
			txtRelDate.Attributes.Add("ondblclick","txtRelDate_dblclick()");
			txtStartPart.Attributes.Add("ondblclick","txtStartPart_dblclick()");
			txtEndPart.Attributes.Add("ondblclick","txtEndPart_dblclick()");
			// Runs before the query check, so a value just returned from a picker is already in
			// its text box when FillSession reads it.
			Action();
			//选择数据结束

			//以下是与query01的交互
			if(Session["query_mpsprintquerynew01"]!=null)
			{	
				if(Session["query_mpsprintquerynew01"].Equals("query"))
				{
					// The flag is cleared before querying, so a later postback of this frame, such
					// as a picker round trip, does not submit querynew03 again.
					Session["query_mpsprintquerynew01"]=null;

					//查询开始
					Session.Add("contenct_MpsPrintquerynew02",FillSession());
					JSUtil.SubmitForm(this,"parent.frames['frame03'].querynew03");
					//查询完毕
				}
			}

		}

		protected override void OnInit(EventArgs e)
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
			this.txtRelDate.TextChanged += new System.EventHandler(this.txtRelDate_TextChanged);
			this.CheckBoxList2.SelectedIndexChanged += new System.EventHandler(this.CheckBoxList2_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		/// <summary>
		/// 这里相当于Switch函数，用于处理选择数据和显示选择后的结果
		/// </summary>
		private void Action()
		{
			// Hidden1 works as a two-step state. A "...Clicked" value opens a picker and is
			// swapped for the plain name; on the next load the plain name copies the picked value
			// into its box and clears Hidden1. The start and end part boxes share the
			// publicMaterID key, so only Hidden1 decides which box receives it.
			switch(Hidden1.Value)
			{
					//待以下完成后，刷新开始
				case "RelDateClicked":
					Hidden1.Value="RelDate";
					JSUtil.OpenDialog(this,"../MrpSource/date.aspx",230,215,"querynew02");
					break;

				case "StartPartClicked":
					Hidden1.Value="StartPart";
					// materpublicselect hands the picker page its query, limited to materials
					// whose control record has plan method MPS.
					Session.Add("materpublicselect","SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 "+ 
							" FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 "+
							" WHERE (物料档案_控制档案.计划方法 = 'MPS') ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",500,330,"querynew02");
					break;

				case "EndPartClicked":
					Hidden1.Value="EndPart";
					Session.Add("materpublicselect","SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 "+ 
						" FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 "+
						" WHERE (物料档案_控制档案.计划方法 = 'MPS') ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",500,330,"querynew02");
					break;

				case "RelDate":
					Hidden1.Value=null;
					// A returned value is removed from session once copied, so it cannot fill a
					// box again on a later load; if nothing came back, the box keeps its text.
					if(Session["ChooseDate"]!=null)
					{
						txtRelDate.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"]=null;
					}
					break;

				case "StartPart":
					Hidden1.Value=null;
					if(Session["publicMaterID"]!=null)
					{
						txtStartPart.Text=Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;

				case "EndPart":
					Hidden1.Value=null;
					if(Session["publicMaterID"]!=null)
					{
						txtEndPart.Text=Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;

			}
		}

		/// <summary>
		/// 能够设置当日期选项被选择后，必须输入日期
		/// </summary>
		private void CheckBoxList2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only the sixth box (index 5) makes txtRelDate editable; its checked state is also
			// what makes querynew03 add the date condition.
			if(CheckBoxList2.Items[5].Selected==true)
			{
				txtRelDate.BackColor=System.Drawing.Color.White;
				txtRelDate.ReadOnly=false;
			}
			else
			{
				txtRelDate.BackColor=System.Drawing.Color.Silver;
				txtRelDate.ReadOnly=true;
			}
		}

		/// <summary>
		/// 中间变量，将条件存储到会话
		/// </summary>
		private Hashtable FillSession()
		{

			Hashtable Hash = new Hashtable();
			/// 
			/// 以下代码是将选择后的条件传到Hashtable中去
			/// 以便传到querynew03执行下面的SelectBaseData
			/// 

			//物料类型
			string[,] Type = {{"成品","C"},{"自制","M"},{"采购","P"},{"委外","W"}};
			// Slots are matched to list items by position, so CheckBoxList1 must list the four
			// types in this array's order and have no more than four items. An unchecked type has
			// its code replaced with N, so that slot no longer adds its code to the IN list in
			// querynew03; with only 采购 checked, the list becomes N, N, P, N.
			for(int i=0;i<CheckBoxList1.Items.Count;i++)
			{
				if(CheckBoxList1.Items[i].Selected==false)
				{
					Type[i,1]="N";
				}
			}

			//时界状态
			string[,] Status = {{"逾期","false"},{"提前","false"},{"延后","false"},{"取消","false"},{"冲突","false"},{"审核","false"}};
			// Each status starts as false and becomes true only for a checked item at the same
			// index; a list with more than six items would run past the array.
			for(int i=0;i<CheckBoxList2.Items.Count;i++)
			{
				if(CheckBoxList2.Items[i].Selected==true)
				{
					Status[i,1]="true";
				}
			}

			//物料范围
			string[] Part = {"",""};

			string date = "1900-1-1";
			date = txtRelDate.Text.Trim();
			// Both part bounds go to querynew03's BETWEEN filter as typed after trimming; no
			// default widens an empty bound.
			Part[0] = txtStartPart.Text.Trim();
			Part[1] = txtEndPart.Text.Trim();
			Hash.Add("type",Type);
			Hash.Add("status",Status);
			Hash.Add("part",Part);
			Hash.Add("date",date);

			return Hash;
			//以上代码是将选择后的条件传到querynew03去执行
		}

		private void txtRelDate_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The parsed value is discarded; the call only tests the text, and on a parse
				// failure the box is emptied and an alert shown.
				System.DateTime.Parse(this.txtRelDate.Text);
			}
			catch
			{
				this.txtRelDate.Text=null;
				JSUtil.Alert(this,"时期格式无效!");
			}
		}
	}
}

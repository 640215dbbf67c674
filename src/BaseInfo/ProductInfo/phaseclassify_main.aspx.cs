/*
 * Drives the main-frame form for one process classification. It shows the selected ID and name
 * from the query string and an asterisk pattern for the encoding rule, and it reacts to the Event
 * session key. AddClass offers sibling or child options depending on the selected ID's level, and
 * EditClass unlocks the name and sets IsEdit. Delete and AddtionNode put NodeID (and NodeText) in
 * session and post the left frame, which does the database work. Before that, the ID and name are
 * checked, a failure posts the top frame with ResetAdd or ResetEdit, and a dropdown choice
 * prefills the ID and records the parent length in CD.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.ProductInfo
{
	/// <summary>
	/// phaseclassify_main 的摘要说明。
	/// </summary>
	public class phaseclassify_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtClassifyID;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.TextBox txtClassifyName;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		/// <summary>
		/// Same layout as in the left frame: per level, the segment length and the running ID
		/// length, with row 0 as [0,0].
		/// </summary>
		protected int [][] arrEncodeRule;
		//获取编码规则
		private void GetEncodeRule_FLBH()
		{
			SqlCommand sqlCmd1 = new SqlCommand();
			sqlCmd1.Connection = this.sqlConnection1;
			sqlCmd1.CommandText = "Select 设置值 From 系统数据_参数规则 Where (参数编号='231')";
			this.sqlConnection1.Open();
			SqlDataReader resultReader1;
			resultReader1 = sqlCmd1.ExecuteReader();
			if(resultReader1.Read())
				szEncodeRule = resultReader1[0].ToString();

			// The rule string here is the szEncodeRule field, so when no row is found the value
			// from an earlier call in the same request is kept.
			arrEncodeRule = new int[szEncodeRule.Length+1][];
			for(int i=0;i<szEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i] = new int[2];
			}
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			for(int i=1;i<szEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i][0]=szEncodeRule[i-1]-0x30;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			resultReader1.Close();
			this.sqlConnection1.Close();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{ 
			// Every load starts with the choice list hidden and both fields locked; only the
			// matching Event case or a dropdown choice unlocks them.
			DropDownList1.Visible = false;
			Label3.Visible = false;
			txtClassifyID.Enabled = false;
			txtClassifyName.Enabled = false;
			GetEncodeRule_FLBH();
			string szLabel = "";
			// One star per character of each level plus a gap: rule "223" shows "**  **  ***  ".
			for(int i=0;i<szEncodeRule.Length;i++)
			{
				for(int j=0;j<szEncodeRule[i]-0x30;j++)
				{
					szLabel+="*";
				}
				szLabel+="  ";
			}
			Label5.Text = szLabel;
			if(!IsPostBack)
			{  
				// A ClassID in the query string means the page was opened from a tree link. The
				// fields are filled from it, ClickNode is set, and the top frame is posted.
				if(Request.QueryString["ClassID"] != null) 
				{
					txtClassifyID.Text   = Request.QueryString["ClassID"];
					txtClassifyName.Text = Request.QueryString["ClassName"];
					Session.Add("ClickNode","true");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].phaseclassify_top");
				}
				// Reset on each first load, so a submit only counts as an edit after EditClass
				// sets IsEdit to "YES".
				Session.Add("IsEdit","no");
			}
			else
			{
				Session.Add("ClickNode",null);
			}
			if(Session["Event"]!=null)
			{
				
				switch(Session["Event"].ToString())
				{
					case "AddClass":
						Label3.Visible = true;
						DropDownList1.Visible = true;
						DropDownList1.Items.Clear();
						DropDownList1.Items.Add("请您选择分类");
						GetEncodeRule_FLBH();
						// An empty ClassID is the root, which can only get a child, and an ID as
						// long as the last level's total can only get a sibling. With rule "223",
						// a 7-character ID offers only the sibling choice.
						if(Request.QueryString["ClassID"].ToString()=="")
						{	
							DropDownList1.Visible = true;					
							DropDownList1.Items.Add("添加下级分类");
							Label3.Visible = true;
						}
						else if(Request.QueryString["ClassID"].ToString().Length == arrEncodeRule[(arrEncodeRule.Length-1)][1])
					    {
							DropDownList1.Items.Add("添加同级分类");
						}
						else
						{		
							DropDownList1.Items.Add("添加同级分类");							
							DropDownList1.Items.Add("添加下级分类");							
						}
						Session.Remove("Event");
						break;
					case "EditClass":
						txtClassifyID.Enabled = false;
						txtClassifyName.Enabled = true;
						DropDownList1.Visible = false;
						Label3.Visible = false;
						// The left frame reads this to run an update instead of an insert when the
						// form is next submitted.
						Session["IsEdit"] = "YES";
						Session.Remove("Event");
						break;
					case "Delete":
						// NodeID carries the ID to the left frame, whose Delete case removes it;
						// Event is left in place for that frame.
						Session.Add("NodeID",Request.QueryString["ClassID"].ToString());
						txtClassifyID.Enabled = false;
						txtClassifyName.Enabled = false ;
						txtClassifyID.Text = "";
						txtClassifyName.Text = "";
						DropDownList1.Visible = false;
						Label3.Visible = false;
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].phaseclassify_left"); 
						break;
					case "AddtionNode":
						// The trimmed ID is written back so the later checks and the value stored
						// in session both use it.
						string szMyClassID = txtClassifyID.Text.ToString().Trim();
						txtClassifyID.Text = szMyClassID;
						if(txtClassifyID.Text=="")
						{
							JSUtil.Alert(this,"分类编号不能为空！");
							Session.Remove("Event");
							Session.Add("Event","ResetAdd");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].phaseclassify_top");
							break;
						}

						// Only the child option sets CD, and then the new ID must be longer than
						// the parent's. Without CD, the new ID must be as long as the selected
						// one, except when adding under the root.
						if(Session["CD"] != null)
						{
							if(txtClassifyID.Text.ToString().Trim().Length<=int.Parse(Session["CD"].ToString())&&Request.QueryString["ClassID"].ToString()!="")
							{
								JSUtil.Alert(this,"输入的分类编号类型有误！！请按编码规则输入。");
								Session.Remove("Event");
								Session.Add("Event","ResetAdd");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].phaseclassify_top");
								Session.Remove("CD");
								break;							
							}
						}
						else
						{
							if(txtClassifyID.Text.ToString().Trim().Length!=Request.QueryString["ClassID"].ToString().Length&&Request.QueryString["ClassID"].ToString()!="")
							{
								JSUtil.Alert(this,"输入的分类编号类型有误！！请按编码规则输入。");
								Session.Remove("Event");
								Session.Add("Event","ResetAdd");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].phaseclassify_top");
								Session.Remove("CD");
								break;
							}					
						}																
						for(int i=0;i<szMyClassID.Length;i++)
						{
							// A character is rejected only when it falls outside all three ranges
							// a–z (97–122), 0–9 (48–57) and A–Z (65–90); return ends the load at
							// once.
							if(szMyClassID[i]>122||szMyClassID[i]<97)
							{
								if(szMyClassID[i]>57||szMyClassID[i]<48)
								{
									if(szMyClassID[i]>90||szMyClassID[i]<65)
									{
										JSUtil.Alert(this,"输入的分类编号类型(不在0-9,a-z,A-Z范围)有误，请重新输入！");
										Session.Remove("Event");
										Session.Add("Event","ResetAdd");
										JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].phaseclassify_top");
										return;
									}
								}
							}
						}   

						if(txtClassifyName.Text=="")
						{
							JSUtil.Alert(this,"分类名称不能为空！");
							// The reset event sent to the top frame follows the mode: ResetAdd for
							// a new node, ResetEdit for an edit.
							if(Session["IsEdit"].ToString()!="YES")
							{
								Session.Remove("Event");
								Session.Add("Event","ResetAdd");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].phaseclassify_top");
							}
							else
							{
								Session.Remove("Event");
								Session.Add("Event","ResetEdit");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].phaseclassify_top");
							}
							break;
						}

						// Handed through session to the left frame, which inserts or updates from
						// them.
						Session.Add("NodeText",txtClassifyName.Text);
						Session.Add("NodeID",txtClassifyID.Text);
						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].phaseclassify_left"); 
						DropDownList1.Visible = false;
						Label3.Visible = false;
						DropDownList1.Items.Clear();
						break;
					default :
						break;
				}
			}
		}
		
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Holds the last rule string read; both GetEncodeRule_FLBH and the star pattern in
		/// Page_Load use it.
		/// </summary>
		protected string szEncodeRule="";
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
			DropDownList1.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			this.ID = "phaseclassify_main";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		//下拉菜单的选项框在选定状态下，添加最新的下级分类编号
		private void OnSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The sibling option finds the first level whose running total is at least the ClassID
			// length and keeps the part above that level. With rule "223", "0102" gives n=2 and a
			// prefill of "01", and a top-level "01" gives an empty field. Removing CD makes the
			// equal-length check apply.
			if(DropDownList1.SelectedItem.Text == "添加同级分类")
			{
				Session.Remove("CD");
				GetEncodeRule_FLBH();
				int n = 0;
				for(int i=1;i<arrEncodeRule.Length;i++)
				{
					if(Request.QueryString["ClassID"].ToString().Length <=arrEncodeRule[i][1])
					{
						n=i;
						break;
					}			
				}	
			
				// The field is prefilled with the parent prefix. If ClassID is longer than every
				// level, n stays 0, and the field starts empty.
				txtClassifyID.Text = Request.QueryString["ClassID"].ToString().Substring(0,n>0 ? arrEncodeRule[n-1][1] : 0);
			}
			// The child option prefills the full parent ID and stores its length in CD, so
			// AddtionNode then demands a longer ID.
			if(DropDownList1.SelectedItem.Text =="添加下级分类")
			{
				txtClassifyID.Text =Request.QueryString["ClassID"].ToString();  
				int theCD=Request.QueryString["ClassID"].ToString().Trim().Length;
				Session.Add("CD",theCD);
			}
			txtClassifyName.Text="";
			// This handler runs after Page_Load in the same postback, so enabling the fields here
			// overrides the locking done at load.
			txtClassifyID.Enabled = true;
			txtClassifyName.Enabled = true ;		
			Label3.Visible = true;
			DropDownList1.Visible = true;
		}
	}
}

/*
 * Edits the inspection settings of one material: the inspection level number, the inspection
 * content number, the acceptable quality level and an inspect flag, kept as a row of 质量检验_物料检验.
 * The material number arrives on the first request as strNumber, and the boxes are filled from a
 * joined query. The two number boxes open chooser dialogs through a hidden-field round trip and
 * are checked against their lookup tables whenever they change. The top frame starts a save by
 * putting EditSave in Session["Event"] and submitting this page, and the result goes back to the
 * top and left frames through Session.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Quality.Standard
{
	/// <summary>
	/// materielcontent_mainEdit 的摘要说明。
	/// </summary>
	public class materielcontent_mainEdit : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.CheckBox IsTest;
		protected System.Web.UI.WebControls.TextBox txtmaterielNumber;
		protected System.Web.UI.WebControls.TextBox txtmaterielName;
		protected System.Web.UI.WebControls.TextBox txtmaterielSpec;
		protected System.Web.UI.WebControls.TextBox txtStandardNumber;
		protected System.Web.UI.WebControls.TextBox txtDescription1;
		protected System.Web.UI.WebControls.TextBox txtContentNumber;
		protected System.Web.UI.WebControls.TextBox txtDescription2;
		protected System.Web.UI.WebControls.TextBox txtACQualityLevel;


		/// <summary>
		/// One connection per page instance, shared by EditSave and the TextChanged checks. Each of
		/// these opens it and closes it before returning, since calling Open on a connection that
		/// is already open throws.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region 初始化各条件文本框

		/// <summary>
		/// Reads the material and its inspection row with an outer join (*=), so a material with no
		/// inspection row still returns one row with empty inspection fields. 说明一 and 说明二 come from
		/// subqueries on the level and content tables.
		/// </summary>
		private void TextBoxes_Init(string strID)
		{
			string strSql="SELECT "+
				" 物料档案_基本档案.物料编号 , "+
				" 物料档案_基本档案.物料名称 , "+
				" 物料档案_基本档案.物料规格 , "+
				" 质量检验_物料检验.物料编号 ,"+
				"质量检验_物料检验.检验水平编号 ,"+
				"质量检验_物料检验.检验内容编号 ,"+
				"质量检验_物料检验.合格质量水平 ,"+
				" 质量检验_物料检验.是否检验 ,"+
				"说明一 =(select 质量检验_检验水平.说明 "+
				" from 质量检验_检验水平, 质量检验_物料检验 a "+
				" where 物料档案_基本档案.物料编号 = a.物料编号 "+
				" and a.检验水平编号 = 质量检验_检验水平.检验水平编号),"+
				" 说明二 = (select 质量检验_检验内容.说明 "+
				" from 质量检验_检验内容, 质量检验_物料检验 b "+
				" where 物料档案_基本档案.物料编号 = b.物料编号 "+
				" and b.检验内容编号 = 质量检验_检验内容.检验内容编号), "+
				" 质量检验_物料检验.物料编号 "+
				"    FROM 物料档案_基本档案 ,质量检验_物料检验 "+
						" WHERE ( 物料档案_基本档案.物料编号 *= 质量检验_物料检验.物料编号) and  ( ( 物料档案_基本档案.物料编号 = '"+strID.Replace("'","''")+"' ) ) "+

				" ORDER BY " +
				"物料档案_基本档案.物料编号  ASC ";
		
	
			DBZenberia db=new DBZenberia();
			// When nothing matches, the boxes stay empty, and IsHaveRecord later reports that
			// there is nothing to edit.
			if(db.ExecuteSelectCommand(strSql,"质量检验_物料检验")<1)
			{return;}
		
			DataTable DT=db.theDataSet.Tables["质量检验_物料检验"];
		
			txtmaterielNumber.Text=DT.Rows[0]["物料编号"].ToString();
			txtmaterielName.Text=DT.Rows[0]["物料名称"].ToString();
			txtmaterielSpec.Text=DT.Rows[0]["物料规格"].ToString();
			txtStandardNumber.Text=DT.Rows[0]["检验水平编号"].ToString();
			txtDescription1.Text=DT.Rows[0]["说明一"].ToString();
			txtContentNumber.Text=DT.Rows[0]["检验内容编号"].ToString();
			txtDescription2.Text=DT.Rows[0]["说明二"].ToString();
			txtACQualityLevel.Text=DT.Rows[0]["合格质量水平"].ToString();
			// Only the value Y checks the box; N, an empty value or null leaves it unchecked.
			if(DT.Rows[0]["是否检验"].ToString()=="Y")
			{IsTest.Checked=true;}
			else{IsTest.Checked=false;}
		}
		#endregion

		#region 判断此记录是否存在
		/// <summary>
		/// Treats a filled material-number box as proof that TextBoxes_Init found the record, and
		/// shows an alert when it did not.
		/// </summary>
		private bool IsHaveRecord()
		{
			bool Is=false;
			if(txtmaterielNumber.Text!="")
			{
				Is=true;
			}
			if(Is==false)
			{
				JSUtil.Alert(this,"无任何资料可供修改，请确认此物料编号是否存在！");	
			}
			return Is;
		}

		#endregion

		#region 保存

		/// <summary>
		/// Returns 0 on success and -1 after any failure, and Page_Load turns -1 into EditSaveMiss.
		/// The lookups and the number check run on the open connection before any transaction
		/// starts, and each failure path closes the connection before it returns.
		/// </summary>
		private int EditSave()
		{
			//判断是否有此记录
			if(!IsHaveRecord())
			{
				return -1;	
			}
			//检查是否填写检验
			char whether;
			
			if(IsTest.Checked)
			{
				whether='Y';
			}
			else
			{
				whether='N';
			}
			SqlCommand thiscommand=new SqlCommand();
			//Connetion SqlServer数据库Brametra
			thiscommand.Connection=sqlConnection1;
			sqlConnection1.Open();

			//检验检验水平编号是否存在
			if(txtStandardNumber.Text.ToString()!="")
			{
				thiscommand.CommandText="select count ( *) from 质量检验_检验水平  where  检验水平编号 =@StandardNumber";
				// The same command object is used for each check, so its parameters are cleared
				// before the next one is added.
				thiscommand.Parameters.Clear();
				thiscommand.Parameters.Add(new SqlParameter("@StandardNumber",txtStandardNumber.Text.ToString()));
				// count(*) comes back from ExecuteScalar as an int, so the cast holds.
				if((int)thiscommand.ExecuteScalar()<1)
				{
					sqlConnection1.Close();
					txtStandardNumber.Text="";
					JSUtil.Alert(this,"无此检验水平编号，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtStandardNumber.focus();\",200)");
					return -1;
				}
			}
			//检验检内容编号是否存在
			if(txtContentNumber.Text!="")
			{
				thiscommand.CommandText="select count (*) from 质量检验_检验内容 where  检验内容编号=@ContentNumber";
				thiscommand.Parameters.Clear();
				thiscommand.Parameters.Add(new SqlParameter("@ContentNumber",txtContentNumber.Text.ToString()));
				if((int)thiscommand.ExecuteScalar()<1)
				{
					sqlConnection1.Close();
					txtContentNumber.Text="";
					JSUtil.Alert(this,"无此检验内容编号，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtContentNumber.focus();\",200)");
					return -1;
				}
			}
			//检验合格质量水平
			if(txtACQualityLevel.Text!="")
			{
				try
				{
					// The conversion only validates the input: 1.5 passes and 1.5a fails. The text
					// itself, not the converted number, is what gets inserted.
					Convert.ToSingle(txtACQualityLevel.Text);
				}
				catch
				{
					sqlConnection1.Close();
					JSUtil.Alert(this,"输入数据格式错误！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus(); document.all.txtACQualityLevel.select();\",200)");
					return -1;
				}
			}

			//插入主表数据
			SqlTransaction tran=sqlConnection1.BeginTransaction();
			thiscommand.Transaction=tran;
			// The delete and insert run in one transaction to replace any existing row for the
			// material; if the insert fails, the rollback also undoes the delete.
			thiscommand.CommandText="Delete  from  质量检验_物料检验  where   物料编号=@MaterielNumber";
			thiscommand.Parameters.Clear();
			thiscommand.Parameters.Add(new SqlParameter("@MaterielNumber",txtmaterielNumber.Text.Trim()));
			try
			{
				thiscommand.ExecuteNonQuery();
			}
			catch(Exception){}

				
			// Empty boxes are inserted as empty strings, and the flag is inserted as the text Y or
			// N.
			thiscommand.CommandText="insert into 质量检验_物料检验 ( 物料编号, 检验水平编号, 合格质量水平, 是否检验 , 检验内容编号 ) values ( @MaterielNumber,@StandardNumber,@ACQualityLevel,@IsTest,@ContentNumber)";
			thiscommand.Parameters.Clear();
			thiscommand.Parameters.Add(new SqlParameter("@MaterielNumber",txtmaterielNumber.Text.Trim()));
			thiscommand.Parameters.Add(new SqlParameter("@StandardNumber",txtStandardNumber.Text.Trim()));
			thiscommand.Parameters.Add(new SqlParameter("@ACQualityLevel",txtACQualityLevel.Text.Trim()));
			thiscommand.Parameters.Add(new SqlParameter("@IsTest",whether.ToString()));
			thiscommand.Parameters.Add(new SqlParameter("@ContentNumber",txtContentNumber.Text.Trim()));

			try
			{
				thiscommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				tran.Rollback();
				sqlConnection1.Close();
				JSUtil.Alert(this, "保存质量检验_物料检验记录出错，出错原因为：" + ex.Message.ToString());
				return -1;
			}

			tran.Commit();
			sqlConnection1.Close();

			return 0;
		}

		#endregion

		/// <summary>
		/// The steps run in order: the record is loaded on the first request, then a waiting
		/// chooser result is applied or a chooser is opened, then a waiting save runs, so the save
		/// sees any value the user has just picked.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面			
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			if(! Page.IsPostBack)
			{
				//为2个文本框加“双击链接”
				this.txtStandardNumber.Attributes.Add("ondblclick","return  TextBox_onDblClick('检验水平编号');");
				this.txtContentNumber.Attributes.Add("ondblclick","return  TextBox_onDblClick('检验内容编号');");
				//为文本框加“相应KeyDown事件处理函数”
				this.txtACQualityLevel.Attributes.Add("onkeydown","return KeyBoardOnKeyDown()");
				this.txtACQualityLevel.Attributes.Add("onkeyup","return KeyBoardOnKeyUp()");

				this.txtACQualityLevel.Style.Add("TEXT-ALIGN","right");
				//查看是否有物料编号传过来
				if(Request.QueryString["strNumber"]!=null && Request.QueryString["strNumber"].ToString()!="")
				{
					ViewState["Selection"]=Request.QueryString["strNumber"];
					TextBoxes_Init(ViewState["Selection"].ToString());
					// Resets the form action to the bare page so later postbacks do not carry
					// strNumber again.
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].materielcontent_mainEdit.action=\"materielcontent_mainEdit.aspx\"");
				}
			}
			//将所选内容返回到相应控件中去
			if(Session["thingNumber"]!=null && ViewState["KindCommon"]!=null)
			{
				// Second half of the chooser round trip: the dialog leaves a two-item string
				// array, number then description, in Session["thingNumber"].
				// ViewState["KindCommon"] names the box that asked, so only the page that opened
				// the dialog takes the result.
				switch(ViewState["KindCommon"].ToString())
				{
					case "检验水平编号":
						//把数据返回给文本框
						this.txtStandardNumber.Text=((string[])Session["thingNumber"])[0];
						this.txtDescription1.Text=((string[])Session["thingNumber"])[1];
						//aspx.cs 文件里的事件不会被隐含指针启动，因此需要自己启动
						this.txtStandardNumber_TextChanged(null,null);
						//Reset ViewState["KindCommon"]
						ViewState["KindCommon"]=null;
						//Set the value to Null
						Session["thingNumber"]=null;
						break;
					case "检验内容编号":
						//把数据返回给文本框
						this.txtContentNumber.Text=((string[])Session["thingNumber"])[0];
						this.txtDescription2.Text=((string[])Session["thingNumber"])[1];
						//aspx.cs 文件里的事件不會被隐含指针启动，因此需要自己启动
						this.txtContentNumber_TextChanged(null,null);
						//Reset ViewState["KindCommon"]
						ViewState["KindCommon"]=null;
						//Set the value to Null
						Session["thingNumber"]=null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null)
			{
				// First half of the round trip: client script puts a field name into HiddenCommon
				// and submits the form. The page records which box asked and opens the matching
				// chooser, 380 by 520, aimed at this form.
				switch(Request["HiddenCommon"])
				{
					case "检验水平编号":
						ViewState["KindCommon"]="检验水平编号";
						JSUtil.OpenDialog(this,"teststandard_main_choose.aspx",380,520,"materielcontent_mainEdit");
						break;
					case "检验内容编号":
						ViewState["KindCommon"]="检验内容编号";
						JSUtil.OpenDialog(this,"testcontent_main_choose.aspx",380,520,"materielcontent_mainEdit");
						break;
				}
			}


			// The event is cleared before the save so that a later postback does not repeat it.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "EditSave":
						Session["Event"]=null;
						if(EditSave()==-1)
						{
							// On failure the top frame is submitted with EditSaveMiss, so that
							// page shows its edit toolbar again.
							Session["Event"]="EditSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].materielcontent_top");
						}
						else
						{
							// On success the left frame is submitted with a Query event and the
							// Refurbish marker, so it reloads its list without moving the main
							// frame. This script then sends the main frame to the show page for
							// the saved material.
							Session["Event"]="Query";
							Session["Refurbish"]="@@@###***@@@";
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_left\"].materielcontent_left.submit();\n parent.frames[\"frame_main\"].location=\"materielcontent_mainShow.aspx?strNumber="+Server.UrlEncode(txtmaterielNumber.Text)+"\"");
							
						}
						break;						
					default:
						break;
				}
			}

			//如果本来有HiddenCommon的值则做重置,否则找不到元素
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");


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
		/// 设计器支持所需的方法 -- 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtStandardNumber.TextChanged += new System.EventHandler(this.txtStandardNumber_TextChanged);
			this.txtContentNumber.TextChanged += new System.EventHandler(this.txtContentNumber_TextChanged);
			this.txtACQualityLevel.TextChanged += new System.EventHandler(this.txtACQualityLevel_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.materielcontent_mainEdit_PreRender);

		}
		#endregion

		/// <summary>
		/// Checks a typed or chosen level number against 质量检验_检验水平 and, when it is unknown, empties
		/// the box and shows an alert; an empty box passes. Page_Load also calls this directly
		/// after a chooser returns.
		/// </summary>
		private void txtStandardNumber_TextChanged(object sender, System.EventArgs e)
		{
			SqlCommand thiscommand=new SqlCommand();
			//Connetion SqlServer数据库Brametra
			thiscommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			if(txtStandardNumber.Text.ToString()!="")
			{
				thiscommand.CommandText="select count ( *) from 质量检验_检验水平  where  检验水平编号 =@StandardNumber";
				thiscommand.Parameters.Add(new SqlParameter("@StandardNumber",txtStandardNumber.Text.ToString()));
				if((int)thiscommand.ExecuteScalar()<1)
				{
					sqlConnection1.Close();
					txtStandardNumber.Text="";
					JSUtil.Alert(this,"无此检验水平编号，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtStandardNumber.focus();\",200)");
					return;
				}
			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// Makes the same check for the content number against 质量检验_检验内容.
		/// </summary>
		private void txtContentNumber_TextChanged(object sender, System.EventArgs e)
		{
			SqlCommand thiscommand=new SqlCommand();
			//Connetion SqlServer数据库Brametra
			thiscommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			if(txtContentNumber.Text!="")
			{
				thiscommand.CommandText="select count (*) from 质量检验_检验内容 where  检验内容编号=@ContentNumber";
				thiscommand.Parameters.Add(new SqlParameter("@ContentNumber",txtContentNumber.Text.ToString()));
				if((int)thiscommand.ExecuteScalar()<1)
				{
					sqlConnection1.Close();
					txtContentNumber.Text="";
					JSUtil.Alert(this,"无此检验内容编号，请重新输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtContentNumber.focus()\",200)");
					return;
				}
			}
			sqlConnection1.Close();
		}

		private void materielcontent_mainEdit_PreRender(object sender, System.EventArgs e)
		{
			// Writes HiddenCommon again on every render with the posted value, so client script
			// and the next postback always find the field; the script queued in Page_Load then
			// empties it in the browser.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		/// <summary>
		/// Checks the acceptable quality level as a float when it changes, and on failure shows an
		/// alert and selects the text again. It does not clear the box, and EditSave repeats the
		/// check.
		/// </summary>
		private void txtACQualityLevel_TextChanged(object sender, System.EventArgs e)
		{
			if(txtACQualityLevel.Text!="")
			{
				try
				{
					Convert.ToSingle(txtACQualityLevel.Text);
				}
				catch
				{
					JSUtil.Alert(this,"输入数据格式错误！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtACQualityLevel.focus(); document.all.txtACQualityLevel.select()\",200)");
				}
			}
		}

	}
}

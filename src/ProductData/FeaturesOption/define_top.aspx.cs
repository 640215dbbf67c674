/*
 * Runs the toolbar frame of the option-definition screen. Each button click or incoming event
 * becomes a Session "Event" value, and the page then submits the form define_main_color in the
 * sibling frame frame_main. Save and Init swap their enabled state. Search and Filter use their
 * own label text to tell whether a filtered set is showing. Renew fills in missing rows of the
 * option relation table, and GetEncodeRule_FLBH must run first to build arrEncodeRule, which ReNew
 * uses to pick root and leaf option codes by length.
 */
using System;
using System.Collections;
using System.IO;  
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.Configuration;
namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// define_top 的摘要说明。
	/// </summary>
	public class define_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Entry i holds {length of level i, total length of levels 1..i}. Entry 0 is {0, 0}.
		/// GetEncodeRule_FLBH fills it.
		/// </summary>
		protected int [][] arrEncodeRule;

		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Every load starts with Save disabled and Init enabled. Session["FALSE"] flips this
            // for one load only, because it is removed straight away.
            UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
            UIUtil.EnableToolbarButtonByID(Toolbar1,"btnInit",true);

            if(Session["FALSE"] != null)
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",true);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnInit",false);
                Session.Remove("FALSE");
            }

			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!this.IsPostBack)
			{
				// On the first request only, the toolbar is adjusted for the user, and the default
				// Save/Init state is applied again.
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "8");

                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSave",false);
                UIUtil.EnableToolbarButtonByID(Toolbar1,"btnInit",true);

				Session["DataGridSelection"] = null;

				if(Session["nMenuNO"]!=null)
				{
					string strSize_WidthXHeight = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(strSize_WidthXHeight!=null)
					{
						string[] strarrSize = strSize_WidthXHeight.Split(',');
						// The size setting must have exactly three comma-separated parts,
						// "width,height,mode". The dialog is maximized only when the mode is "max"
						// in any case. For "800,600,Max", width is 800 and height 600, and left
						// and top are -1.
						if(strarrSize.GetUpperBound(0)==2)
						{
							if(strarrSize[2].ToLower()=="max")
							{
								this.DialogDblMaxMin1.IsDialogMax = true;
								this.DialogDblMaxMin1.DialogLeft = -1;
								this.DialogDblMaxMin1.DialogTop = -1;
								try
								{
									// A width or height that does not parse is ignored by the
									// empty catch, and the control keeps its current value.
									this.DialogDblMaxMin1.DialogWidth = Int32.Parse(strarrSize[0]);
								}
								catch{}
								try
								{
									this.DialogDblMaxMin1.DialogHeight = Int32.Parse(strarrSize[1]);
								}
								catch{}
							}
						}
					}					
				}
			}	
	
			// The event from the query string moves into the session. The script sets the form
			// action back to the bare page, so later posts no longer carry the ?Event parameter.
			if(Request.QueryString["Event"] != null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this, "define_top.action=\"define_top.aspx\"");
			}
	
			// Only the Renew case removes Session["Event"] here. Search and Filter leave it in the
			// session.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
						//搜索
					case "Search":
					{
						ToolbarButton tbSearch = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
						// If the toolbar has no btnSearch, the rest of Page_Load is skipped.
						if(tbSearch==null) return;
						((ToolbarLabel)tbSearch).Text = "全部";
						((ToolbarLabel)tbSearch).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].define_main_color");
						break;
					}

						//筛选
					case "Filter":
					{
						ToolbarButton tbFilter =  UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
						((ToolbarLabel)tbFilter).Text = "全部";
						((ToolbarLabel)tbFilter).ImageUrl = "../../images/all.png";
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].define_main_color");
						break;
					}
						//补充关系（客户端 Init() 确认后以 ?Event=Renew 提交）
					case "Renew":
					{
						Session.Remove("Event");
						// ReNew returns 1 only when every missing relation was inserted. On -1
						// from a failed insert it has already shown its own alert, and when there
						// are no root codes it shows nothing.
						if(ReNew()==1)
						{
							JSUtil.Alert(this,"补充选项关系的完整性成功!");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].define_main_color");
						}
						break;
					}
					default:
						break;
				}
			}		
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Toolbar1_ButtonClick(object sender,EventArgs e)
		{
			// The clicked button is told apart by its ToString text, which has the form
			// "ToolbarButton - <id>".
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
                //手工初始化按钮
            else if (sender.ToString() == "ToolbarButton - btnInit")
            {
                // Init and Save disable themselves and enable each other. Both then hand their
                // event to the main frame through the session.
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnInit", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", true);
                Session.Add("Event", "Init");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].define_main_color");
            }
            else if (sender.ToString() == "ToolbarButton - btnSave")
            {
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnSave", false);
                UIUtil.EnableToolbarButtonByID(Toolbar1, "btnInit", true);
                Session.Add("Event", "Save");
                JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].define_main_color");

            }
			else if(sender.ToString()=="ToolbarButton - btnSearch")
			{
				ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if(tb==null) return;
				// The label is the state. "搜索" means no search is active, so the dialog opens. Any
				// other text (the "全部" set after a search) restores the label and posts ShowAll.
				if(((ToolbarLabel)tb).Text=="搜索")
				{					
					JSUtil.OpenDialog(this, "search_dialog.aspx", 180,120, "define_top");
				}
				else
				{
					((ToolbarLabel)tb).Text = "搜索";
					((ToolbarLabel)tb).ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].define_main_color");
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnFilter")
			{
				ToolbarButton tb = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if(tb==null) return;
				if(((ToolbarLabel)tb).Text=="筛选")
				{					
					JSUtil.OpenDialog(this, "define_filter_dialog.aspx", 390, 300, "define_top");
				}
				else
				{
					((ToolbarLabel)tb).Text = "筛选";
					((ToolbarLabel)tb).ImageUrl = "../../images/filter.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].define_main_color");
				}

			}
			else if(sender.ToString()=="ToolbarButton - btnOutput")
			{
				Session.Add("Event", "Output");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].define_main_color");
			}
			else if(sender.ToString()=="ToolbarButton - btnPrint")
			{
				Session.Add("Event", "Print");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].define_main_color");
			}
			else if(sender.ToString()=="ToolbarButton - btnHelp")
			{				
				// Help is looked up in a fixed order: first the static htm file under the
				// application's help folder, then a database help entry, and if neither exists,
				// message 1400 is shown.
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\FeaturesOption\\define.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/ProductData/FeaturesOption/define.htm",250);
				}
				else if(DBUtil.IsHelpExists("ProductData/FeaturesOption/define.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=ProductData/FeaturesOption/define.aspx", 250);
				}
				else
				{
					ZenberiaDataBase hdt=new ZenberiaDataBase();
					JSUtil.Alert(this,hdt.Info(1400));
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnRenew")
			{
				// This only runs client script. The relation fill itself happens on a later
				// request, in the Renew case of Page_Load.
				JSUtil.ExecuteStartup(this, "Init()");
			}
		}

		/// <summary>
		/// Example: a rule "224" gives arrEncodeRule {0,0},{2,2},{2,4},{4,8}, so roots are
		/// 2-character codes and leaves are 8-character codes starting with a root. For each root,
		/// every ordered pair of distinct leaves under it is checked in the relation table, and any
		/// missing pair is inserted. The rule needs at least two digits, or the root index falls
		/// below zero.
		/// </summary>
		private int ReNew()
		{
     		GetEncodeRule_FLBH();//得到系统参数中规则参数（234）的层次代码长度

			ArrayList strRootOptionCode=new ArrayList();
            SqlCommand dcmd = new SqlCommand();
			// Root codes are those whose length equals the total length two levels above the
			// deepest level.
			dcmd.CommandText ="select 选项编号 from 特征选项_选项编号 where len(选项编号)='"+arrEncodeRule[arrEncodeRule.GetUpperBound(0)-2][1]+"'";
			dcmd.Connection =sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader SDR=dcmd.ExecuteReader();
			while(SDR.Read())
			{
				strRootOptionCode.Add(SDR[0].ToString().Trim());
			}
			SDR.Close();
			sqlConnection1.Close();
			strRootOptionCode.TrimToSize();
			if(strRootOptionCode.Count==0)
			{
				return -1;
			}
			
			else
			{
				for(int i=0;i<strRootOptionCode.Count;i++)
				{
					ArrayList strOptionCode=new ArrayList();
					ArrayList strSystemCombinativeRelation=new ArrayList();
					//检索出以父项选项编号为跟的所有选项编号
					dcmd.Parameters.Clear();
					// dcmd is shared by every query in this method, so its parameters are cleared
					// before each new set. The trailing % turns LIKE into a prefix match on the
					// root code.
					dcmd.Parameters.Add(new SqlParameter("@RootCode", strRootOptionCode[i].ToString().Trim() + "%"));
                    dcmd.CommandText = "select 选项编号,默认关系 from 特征选项_选项编号 where len(选项编号)='" + arrEncodeRule[arrEncodeRule.GetUpperBound(0) - 0][1] + "' and  选项编号 like @RootCode";
					dcmd.Connection =sqlConnection1;
					sqlConnection1.Open();
					SDR=dcmd.ExecuteReader();
					while(SDR.Read())
					{
						strOptionCode.Add(SDR[0].ToString().Trim());
						// An empty default is stored as the text "Null", so
						// strSystemCombinativeRelation stays aligned index-for-index with
						// strOptionCode.
						if(SDR[1].ToString().Trim()!="")
						{
							strSystemCombinativeRelation.Add(SDR[1].ToString().Trim());
						}
						else
						{
							strSystemCombinativeRelation.Add("Null");
						}
					}
					SDR.Close();
					sqlConnection1.Close();
					strOptionCode.TrimToSize();
					strSystemCombinativeRelation.TrimToSize();
					if(strOptionCode.Count!=0)
					{
						for(int j=0;j<strOptionCode.Count;j++)
						{
							int ii=0;
							bool isexists=false;
							string strActive=strOptionCode[j].ToString().Trim();
							// Pairs run in both directions (A,B and B,A). Each check opens and
							// closes the connection, so n leaves under one root cost about n*(n-1)
							// round trips.
							for(ii=0;ii<strOptionCode.Count;ii++)
							{
								isexists=false;
								if(strActive!=strOptionCode[ii].ToString().Trim())
								{
									//检查以选中选项为主关联项，不在选项关系表中的项存不存在
									dcmd.Parameters.Clear();
									// These two parameters stay on dcmd for the default lookup and
									// the insert below, which use @Related and @Selected without
									// setting them again.
									dcmd.Parameters.Add(new SqlParameter("@Selected", strActive));
									dcmd.Parameters.Add(new SqlParameter("@Related", strOptionCode[ii].ToString().Trim()));
									dcmd.CommandText="select 选中选项,相关选项  from 特征选项_选项关系  where 选中选项=@Selected and  相关选项=@Related";
									dcmd.Connection =sqlConnection1;
									sqlConnection1.Open();
									SDR=dcmd.ExecuteReader();
									if(SDR.Read())
									{
										isexists=true;
									}
									SDR.Close();
									sqlConnection1.Close();

									if(!isexists)
									{
										string strvalue=strSystemCombinativeRelation[j].ToString().Trim();
										bool blnDefautValue
											;
										dcmd.Connection =sqlConnection1;
										sqlConnection1.Open();
										dcmd.CommandText="select 默认关系 from 特征选项_选项编号 where (选项编号)=@Related";
										SDR=dcmd.ExecuteReader();
										// blnDefautValue is true only when the related option's
										// stored default reads "False". In that case relation 0 is
										// inserted whatever the selected option's default is.
										blnDefautValue=false;
										if(SDR.Read())
										{
											if(SDR[0].ToString().Trim()=="False")
											{
												blnDefautValue=true;
											}
										}
										SDR.Close();
										sqlConnection1.Close();

										dcmd.Connection =sqlConnection1;
										sqlConnection1.Open();

										if(!blnDefautValue)
										{
											// Otherwise the selected option's default decides:
											// "Null" inserts without a relation value, "False"
											// inserts 0, and "True" inserts 1.
											if(strvalue=="Null")
											{
												dcmd.CommandText="insert into 特征选项_选项关系(选中选项,相关选项) values (@Selected,@Related)";
											}
											if(strvalue=="False")
											{
												dcmd.CommandText=String.Format("insert into 特征选项_选项关系(选中选项,相关选项,选项关系) values (@Selected,@Related,{0})",0);
											}
											if(strvalue=="True")
											{
												dcmd.CommandText=String.Format("insert into 特征选项_选项关系(选中选项,相关选项,选项关系) values (@Selected,@Related,{0})",1);
											}
										}
										else
										{
											dcmd.CommandText=String.Format("insert into 特征选项_选项关系(选中选项,相关选项,选项关系) values (@Selected,@Related,{0})",0);
										}
										// There is no transaction, so rows inserted before a
										// failing insert stay in the table when -1 is returned.
										try
										{
											dcmd.ExecuteNonQuery();
										}
										catch(Exception exx)
										{
											JSUtil.Alert(this,"补充选项关系的完整性失败！"+exx.Message);
											sqlConnection1.Close();
											return -1;
										}
										sqlConnection1.Close();
									}
								}
							}
						}
					}
				}
				// The success is logged only after every root has been processed without an insert
				// failure.
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress,66,null,"补充选项关系的完整性成功!");
				return 1;
			}
		}

		private void GetEncodeRule_FLBH()
		{
			//读取系统编码中特征选项的层次结构
			string str="";
			// The connection is closed first so that Open below does not fail on a connection left
			// open.
			sqlConnection1.Close();
            SqlCommand dcmd = new SqlCommand();
			dcmd.Connection = sqlConnection1;
			dcmd.CommandText = "Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";  //取出系统数据参数编号=234的系统参数设置值
			sqlConnection1.Open();
			SqlDataReader SDR = dcmd.ExecuteReader();
			if(SDR.Read())
			{
				str=SDR[0].ToString();
			}
			// If parameter 234 has no row, str stays empty and the array holds only entry 0.
			arrEncodeRule=new int[str.Length+1] [];
			for(int i=0;i<str.Length+1;i++)
			{
				arrEncodeRule[i]=new int [2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(int i=1;i<str.Length+1;i++)
			{
				// Each character is read as one decimal digit ('3' - 48 = 3). Column 1 is the
				// running sum, so "224" gives totals 2, 4, 8.
				arrEncodeRule[i][0]=(int)str[i-1]-48;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			SDR.Close();
			sqlConnection1.Close();
		}
	}
}

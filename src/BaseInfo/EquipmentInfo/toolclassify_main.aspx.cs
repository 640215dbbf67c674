/*
 * Displays and edits one node of the classification tree in the main frame. The top frame puts a
 * command into Session["Event"] and submits this frame, and Page_Load acts on that command. Codes
 * are checked against a level rule loaded into arrEncodeRule, in which each level adds a fixed
 * number of characters. Adding a node offers a sibling or a child through DropDownList1, which
 * pre-fills the parent prefix. Saving checks the characters, the level length and that every
 * ancestor code exists, then inserts the row and hands the node to the left frame through Session
 * NodeID and NodeText.
 */
namespace brametra.BaseInfo.EquipmentInfo
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	
	/// <summary>
	/// toolclassify_main 的摘要说明。
	/// </summary>
	public class toolclassify_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		/// <summary>
		/// Offers the add-sibling and add-child choices; changing the selection pre-fills the code
		/// box with the required prefix.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Shows the coding rule as groups of asterisks, one group per level.
		/// </summary>
		protected System.Web.UI.WebControls.Label Label6;
        /// <summary>
        /// Row i describes level i: [i][0] is the number of characters that level adds and [i][1]
        /// is the total code length at that level. Row 0 is always {0,0}, so a parent length can be
        /// read from row i-1 even for level 1. With rule "223" the rows are
        /// {0,0},{2,2},{2,4},{3,7}.
        /// </summary>
        protected int[][] arrEncodeRule;
        /// <summary>
        /// Rebuilds arrEncodeRule from the rule string stored under parameter number 228, one
        /// decimal digit per level. With no matching row the string stays empty and only row 0
        /// exists, so no code length can match any level. It opens and closes sqlConnection1
        /// itself, so it must not be called while that connection is open.
        /// </summary>
        private void GetEncodeRule_FLBH()
        {
            //获得编码规则,确定添加在那个级别，若为同级，则取其上级添加，若为下级，则取其下级添加
            string sRule="";
            SqlCommand RuleCommand=new SqlCommand();
            RuleCommand.Connection=sqlConnection1;
            RuleCommand.CommandText="Select 设置值 From 系统数据_参数规则 Where  (参数编号=228) ";
            sqlConnection1.Open();
            SqlDataReader RuleReader=RuleCommand.ExecuteReader();
            if(RuleReader.Read())
            {
                sRule=RuleReader[0].ToString();
            }
            // One extra row holds the level-0 sentinel.
            arrEncodeRule=new int[sRule.Length+1][];
            for(int i=0;i<sRule.Length+1;i++)
            {
                arrEncodeRule[i]=new int[2];
            }

            arrEncodeRule[0][0]=0;
            arrEncodeRule[0][1]=0;

            for(int i=1;i<sRule.Length+1;i++)
            {
                // Subtracting 48 turns the digit character into its value ('3' becomes 3). Each
                // total adds the previous row's total, so for "223" row 3 gets 4+3=7.
                arrEncodeRule[i][0]=sRule[i-1]-48;
                arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
            }
            RuleReader.Close();
            sqlConnection1.Close();
    
        }
  

		/// <summary>
		/// Runs on every request to this frame. The first load shows the rule and the node passed
		/// in the query string; every load then dispatches on Session["Event"] left by the top
		/// frame.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            if (!IsPostBack)
            {

              
                //获得规则,并将规则显示在LABEL上
                GetEncodeRule_FLBH();
                //编码规则
                string strRule="编码规则： ";
                // Writes one asterisk per character of each level, with a space after each group,
                // so rule "223" appears as "** ** *** ".
                for(int i=1;i<arrEncodeRule.Length;i++)
                {
                    for(int j=0;j<arrEncodeRule[i][0];j++)
                    {
                        strRule=strRule+"*";
                    }
                    strRule=strRule+" ";
                }
                Label6.Text=strRule;


                TextBox1.Enabled=false;
                TextBox2.Enabled=false;
                DropDownList1.Visible=false;
                Label3.Visible=false;
                Label4.Visible=false;
                Label5.Visible=false;

                // IsEdit must exist before any SaveNode arrives, because that case reads it
                // without a null check; "no" means a save inserts a new row.
                Session.Add("IsEdit","no");
				if(Request.QueryString["ToolID"]!=null)
				{
					TextBox1.Text=Request.QueryString["ToolID"];
					TextBox2.Text=Request.QueryString["ToolName"];

                    // An empty ToolID marks the tree root, where only adding is possible; the
                    // return skips the Event dispatch for this load.
                    if(Request.QueryString["ToolID"].ToString()=="")
                    {
                        Session.Add("ClickTree","rootclick");
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].toolclassify_top");
                        return;
                    }
                    else
                    {
                        // A real node lets the top frame enable add, edit and delete.
                        Session.Add("ClickTree","true");
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].toolclassify_top");
                    }
				}
            }

            // AddTool, EditTool and bar2exit remove Session["Event"] once they are handled, so a
            // later postback does not repeat them.
            if(Session["Event"] != null)
            {
                switch(Session["Event"].ToString())
                {
                    case "AddTool":

                        DropDownList1.Visible=true;
                        Label3.Visible=true;
                        Label4.Visible=true;
                        Label5.Visible=true;
                        TextBox1.Text="";
                        TextBox2.Text="";
                        DropDownList1.Items.Clear();
                        DropDownList1.Items.Add("请您选择分类");
                        Session["IsEdit"]="no";
                        // The rule is reloaded here because arrEncodeRule is a page field and is
                        // empty on postbacks that skip the first-load branch.
                        GetEncodeRule_FLBH();

                        // At the root there is no level to share, so only a child can be added.
                        if(Request.QueryString["ToolID"]==null || Request.QueryString["ToolID"].ToString()=="")
                        {
                            DropDownList1.Visible=true;
                            DropDownList1.Items.Add("添加下级分类");
                            Label3.Visible=true;
                        }
                        else
                        {
                            // A code already as long as the deepest level's total has no room for
                            // children, so only a sibling is offered; with rule "223" that means
                            // any 7-character code.
                            if(Request.QueryString["ToolID"].ToString().Length==arrEncodeRule[arrEncodeRule.Length-1][1])
                                DropDownList1.Items.Add("添加同级分类");
                            else
                            {
                                DropDownList1.Items.Add("添加同级分类");
                                DropDownList1.Items.Add("添加下级分类");
                            }
                        }


                        Session.Remove("Event");
                        break;

                    case "SaveNode":

                        // In add mode the code is validated and a row is inserted. In edit mode
                        // only the name is checked and no row is written here.
                        if(Session["IsEdit"].ToString() == "no")
                        {
                            //解决 TextBox1.Text="*002 "; 含有空格 的问题
                            String strToolNO=TextBox1.Text.ToString().Trim();
                            // Writing the trimmed code back keeps the box and the saved value
                            // identical.
                            TextBox1.Text=strToolNO;
                            if(TextBox1.Text=="")
                            {
                                JSUtil.Alert(this,"分类编号不能为空！");
                                Session.Remove("Event");
                                break;
                            }
                            for(int i=0;i<strToolNO.Length;i++)
                            {
                                // Only ASCII letters and digits pass. Any other character,
                                // including an inner space or a non-ASCII letter, stops the save.
                                if(!((strToolNO[i]<='z'&&strToolNO[i]>='a')||(strToolNO[i]<='9'&&strToolNO[i]>='0')||(strToolNO[i]<='Z'&&strToolNO[i]>='A')))
                                {
                                    JSUtil.Alert(this,"输入的分类编号类型(不在0-9,a-z,A-Z范围)有误，请重新输入！");
                                    Session.Remove("Event");
                                    return;
                                }
                            }
                            if(TextBox2.Text=="")
                            {
                                JSUtil.Alert(this,"分类名称不能为空！");
                                Session.Remove("Event");
                                break;
                            }

                            //获得规则,并将规则显示在LABEL上
                            GetEncodeRule_FLBH();
                            // nFalag becomes the level whose total length equals the code length.
                            // With rule "223" a 4-character code is level 2, while a 5-character
                            // code matches no level and leaves nFalag at 0.
                            int nFalag=0;
                            for(int i=1;i<arrEncodeRule.Length;i++)
                            {
                                if(TextBox1.Text.ToString().Length==arrEncodeRule[i][1])
                                {
                                    nFalag=i;
                                    break;
                                }
                            }
                            if(nFalag==0)//级数不符合规则
                            {
                                string strDisplayRule="";
                                for(int i=1;i<arrEncodeRule.Length;i++)
                                {
                                    // Rebuilds the rule as its digit string, such as "223", for
                                    // the message.
                                    strDisplayRule=strDisplayRule+arrEncodeRule[i][0].ToString();
                                }
                                // The doubled backslashes leave \r\n\t as escape sequences inside
                                // the JavaScript string literal, so the alert breaks its line
                                // there.
                                String MessageStr=string.Format("您必须按照编码规则填写分类编号!\\r\\n\\t---您现在的编码规则是{0}",strDisplayRule);
                                //弹出遮挡对话框
                                int j=0;
		                        string sScript;
		                        sScript="<script language=javascript>\n";
		                        sScript+="\twindow.alert(\""+MessageStr+"\")\n";
		                        sScript+="</script>";
                                // The script key is the current time plus the first counter not
                                // yet registered, so two alerts in one request get distinct keys
                                // and both are emitted.
                                string idOfScript=System.DateTime.Now.ToString();
		
		                        for(j=0;j<10000;j++)
		                        {
			                        if(!this.IsClientScriptBlockRegistered(idOfScript+j.ToString()))
				                        break;
		                        }
		                        this.RegisterClientScriptBlock(idOfScript+j.ToString(),sScript);

                                return;
                            }


                            SqlCommand command=new SqlCommand();
                            command.Connection=sqlConnection1;
                            sqlConnection1.Open();
                            //验证编号与级数规则是否相符
                            for(int i=nFalag,num=1;i>1&&i-num>0;num++)
                            {
                                bool bQuery=false;
                                command.CommandText="select 自动编号 from 工艺路线_工具分类 where 分类编号=@FLBH";
                                // Parameters are cleared on each pass because the same command
                                // object is reused.
                                command.Parameters.Clear();
                                command.Parameters.Add(new SqlParameter("@FLBH",TextBox1.Text.ToString().Substring(0,arrEncodeRule[i-num][1])));
					            SqlDataReader reader=command.ExecuteReader();
					            if(reader.Read())
					            {
						            bQuery=true;
					            }
					            reader.Close();
					            if(!bQuery)
					            {
						            JSUtil.Alert(this,string.Format("您所填写的分类编号的父结点ID({0})不存在!",TextBox1.Text.ToString().Substring(0,arrEncodeRule[i-num][1])));
						            sqlConnection1.Close();
						            return;
					            }
                            }
                            // The matched level is stored as 分类级次, and 末级标志 is always inserted as
                            // 0.
                            command.CommandText="insert into 工艺路线_工具分类(分类编号,分类名称,分类级次,末级标志) values (@FLBH,@FLMC,@FLJC,0)";
                            command.Parameters.Clear();
                            command.Parameters.Add(new SqlParameter("@FLBH",TextBox1.Text.ToString()));
                            command.Parameters.Add(new SqlParameter("@FLMC",TextBox2.Text.ToString()));
                            command.Parameters.Add(new SqlParameter("@FLJC",nFalag));
                        
                            // Any failure of the insert is reported with the duplicate-code
                            // message and ends the save. The log entry is written only after a
                            // successful insert.
                            try
                            {
                                command.ExecuteNonQuery();
                                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 368, null, "工具分类增加成功!");
                            }
                            catch
                            {
                                JSUtil.Alert(this,"您填写的分类编号已经存在，请重新填写!");
                                sqlConnection1.Close();
                                return;
                            }
                            sqlConnection1.Close();
                        }
                        else
                        {
                            if(TextBox2.Text=="")
                            {
                                JSUtil.Alert(this,"分类名称不能为空！");
                                Session.Remove("Event");
                                break;
                            }
                        }
			


                        // The left frame receives the saved name and code through these session
                        // keys; Session.Add overwrites any earlier value under the same key.
                        Session.Add("NodeText",TextBox2.Text);
                        Session.Add("NodeID",TextBox1.Text);
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].toolclassify_left");

                        // Returns the form to its read-only view after a save.
                        DropDownList1.Visible=false;
                        Label3.Visible=false;
                        TextBox1.Enabled=false;
                        TextBox2.Enabled=false;
                        DropDownList1.Items.Clear();

                        break;

                    // Only the name is editable; the code stays fixed because the codes of lower
                    // levels are checked against it as their prefix.
                    case "EditTool":
                        TextBox1.Enabled=false;
                        TextBox2.Enabled=true;

                        // Requires ToolName in the query string; the top frame enables Edit only
                        // after a real node has been clicked.
                        TextBox2.Text=Request.QueryString["ToolName"].ToString();

                        DropDownList1.Visible=false;
                        Label3.Visible=false;
                        Label4.Visible=false;
                        Label5.Visible=true;
                        // Sends the next SaveNode down the name-only path.
                        Session["IsEdit"]="yes";

                        Session.Remove("Event");

                        break;

                    case "Delete":

                        // The node to delete is handed to the left frame as NodeID.
                        Session.Add("NodeID",Request.QueryString["ToolID"].ToString());

                        TextBox1.Enabled=false;
                        TextBox2.Enabled=false;
                        TextBox1.Text="";
                        TextBox2.Text="";

                        DropDownList1.Visible=false;
                        Label3.Visible=false;

                        JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].toolclassify_left");
                        break; 

                    // Cancel from the edit toolbar hides the editing controls and restores the
                    // node that was shown before.
                    case "bar2exit":
                        TextBox1.Enabled=false;
                        TextBox2.Enabled=false;

                        DropDownList1.Visible=false;
                        Label3.Visible=false;
                        Label4.Visible=false;
                        Label5.Visible=false;

                        if(Request.QueryString["ToolID"]!=null)
                        {
                            TextBox1.Text=Request.QueryString["ToolID"];
                            TextBox2.Text=Request.QueryString["ToolName"];
                        }

                        Session.Remove("Event");
                        break;

                    default:
                        break;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);

        }
		#endregion

        /// <summary>
        /// One connection per page instance, opened and closed around each piece of database work;
        /// the connection string comes from the BrametraSqlConnectionString app setting.
        /// </summary>
        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        /// <summary>
        /// Pre-fills the code box with the prefix the new code must start with and unlocks both
        /// boxes, so the user types only the remaining characters. Relies on ToolID being present
        /// in the query string.
        /// </summary>
        private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(DropDownList1.SelectedItem.Text=="添加同级分类")
            {
                GetEncodeRule_FLBH();

                //获得父结点的级数
                int nFalag=0;
                // Finds the level of the current node's code.
                for(int i=1;i<arrEncodeRule.Length;i++)
                {
                    if(Request.QueryString["ToolID"].ToString().Length==arrEncodeRule[i][1])
                    {
                        nFalag=i;
                        break;
                    }
                }

                // A sibling shares the parent's prefix: with rule "223" and ToolID "0102" (level
                // 2) the box gets "01". A ToolID that matches no level gives an empty box.
                TextBox1.Text=Request.QueryString["ToolID"].ToString().Substring(0,nFalag>0 ? arrEncodeRule[nFalag-1][1] : 0);
            }
            if(DropDownList1.SelectedItem.Text=="添加下级分类")
            {
                // A child starts with the whole current code.
                TextBox1.Text=Request.QueryString["ToolID"].ToString();
            }
            TextBox2.Text="";
            TextBox1.Enabled=true;
            TextBox2.Enabled=true;
        }



    }
}

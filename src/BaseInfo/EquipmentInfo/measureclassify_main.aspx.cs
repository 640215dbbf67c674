/*
 * Shows and edits one measuring-tool category in 工艺路线_量具分类, driven by the clicked node's query
 * string and by Session Event. On first load it displays the coding rule (parameter 229) as groups
 * of stars, fills the code and name boxes from MeasureID and MeasureName, and submits the top
 * frame's form. On every load, a pending Event switches the page into its add, save, edit, delete
 * or exit state. Saving a new category checks the code against the rule, confirms every ancestor
 * exists and inserts the row; the code and name then go to the left frame through Session NodeID
 * and NodeText.
 */
namespace brametra.BaseInfo.EquipmentInfo {
	using System;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web;
    using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using brametra.CustomControl;

    public class measureclassify_main : System.Web.UI.Page {

        private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

        protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label6;

        /// <summary>
        /// Uses the same layout as in dieid_left: row i holds level i's digit count and the total
        /// length up to level i. GetEncodeRule_FLBH rebuilds it before each use.
        /// </summary>
        protected int[][] arrEncodeRule;

        private void GetEncodeRule_FLBH() {

            string  sEncodeRule = "";
            int i;

            //从数据库获得 分类编号的编码规则
            SqlCommand cmdEncodeRule = new SqlCommand();
            cmdEncodeRule.Connection = sqlConnection1;
            cmdEncodeRule.CommandText = "Select 设置值 From 系统数据_参数规则 Where (参数编号=229) ";
            sqlConnection1.Open();
            SqlDataReader rder = cmdEncodeRule.ExecuteReader();
            if (rder.Read()) {
                    sEncodeRule = rder[0].ToString();
            }
            this.arrEncodeRule = new int[sEncodeRule.Length + 1][];
            for (i = 0; i < sEncodeRule.Length + 1; i++) {
                this.arrEncodeRule[i] = new int[2];
            }

            this.arrEncodeRule[0][0] = 0;
            this.arrEncodeRule[0][1] = 0;
            for (i = 1; i < sEncodeRule.Length + 1; i++) {
                // Each rule character minus '0' gives that level's digit count, and the running
                // sum in column 1 gives the code length at each level.
                this.arrEncodeRule[i][0] = sEncodeRule[i-1] - '0';
                this.arrEncodeRule[i][1] = this.arrEncodeRule[i-1][1] + this.arrEncodeRule[i][0];
            }
            rder.Close();
            sqlConnection1.Close();
            
        }

		private void Page_Load(object sender, System.EventArgs e) {
		    
			if (!IsPostBack) {

                GetEncodeRule_FLBH();
                string mEncodeRule = "编码规则： ";
                // Prints one star per digit of each level. For example, rule '223' gives '编码规则： **
                // ** *** '.
                for (int i=1;i < this.arrEncodeRule.Length;i++) {
                    for(int j=0;j<this.arrEncodeRule[i][0];j++) {
                        mEncodeRule += "*";
                    }
                    mEncodeRule += " ";
                }
                Label6.Text = mEncodeRule;
 
				
				TextBox1.Enabled = false;
				TextBox2.Enabled = false;
				Label5.Visible = false;
				Label4.Visible = false;
				DropDownList1.Visible = false;
				Label3.Visible = false;
                // IsEdit starts as 'no', so SaveNode treats the next save as an add unless
                // EditMeasure has set it to 'yes'.
                Session.Add("IsEdit", "no");
				if (Request.QueryString["MeasureID"] != null) {
					TextBox1.Text = Request.QueryString["MeasureID"];
					TextBox2.Text = Request.QueryString["MeasureName"];
					// An empty MeasureID means the root was clicked. ClickTree is set to rootclick
					// and Page_Load returns, so no pending Event is handled on this request.
					if (Request.QueryString["MeasureID"].ToString() == "") {
                        Session.Add("ClickTree", "rootclick");
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].measureclassify_top");
                        return;
                    }
					else {
                        Session.Add("ClickTree", "true");
                        JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].measureclassify_top");
                    }
				}
			}
			// Event is read on every load, postbacks included, and most cases remove it so that
			// each action runs once.
			if (Session["Event"] != null) {

				switch (Session["Event"].ToString()) {
					case "AddMeasure":
						DropDownList1.Visible = true;
						Label3.Visible = true;
						Label5.Visible = true;
						Label4.Visible = true;
						TextBox1.Text = "";
						TextBox2.Text = "";
                        DropDownList1.Items.Clear();
						DropDownList1.Items.Add("请您选择分类");
                        Session["IsEdit"] = "no";
                        GetEncodeRule_FLBH();
                        
						// The choices depend on the node: the root allows only a child, a code of
						// the deepest level's length allows only a sibling, and any other node
						// allows both. With rule '223', code '0102003' offers only a sibling.
						if (Request.QueryString["MeasureID"].ToString() == "") {
							DropDownList1.Visible = true;
							DropDownList1.Items.Add("添加下级分类");
							Label3.Visible = true;
						}
						else {
                            if (Request.QueryString["MeasureID"].ToString().Length == this.arrEncodeRule[arrEncodeRule.Length-1][1]) {
                                DropDownList1.Items.Add("添加同级分类");
                            }
                            else {
                                DropDownList1.Items.Add("添加同级分类");
                                DropDownList1.Items.Add("添加下级分类");
                            }
                        }
                        Session.Remove("Event");
						break;

					case "SaveNode":  // 保存

                        // IsEdit 'no' means a newly added category is being saved. The code is
                        // trimmed and written back before the checks run.
                        if (Session["IsEdit"].ToString() == "no") { //  增加按钮
                            
							string str1 = TextBox1.Text.ToString().Trim();
							TextBox1.Text = str1;
							if (TextBox1.Text == "") {
								JSUtil.Alert(this,"分类编号不能为空！");
                                Session.Remove("Event");
								return;
							}
							for (int i = 0; i < str1.Length; i++) {
								// Every character must be an ASCII digit or letter. For example,
								// 'A1' passes and '01-2' is rejected.
								if ((str1[i] > 'z' || str1[i] < 'a') && (str1[i] > '9' || str1[i] < '0') && (str1[i] > 'Z' || str1[i] < 'A')) { 
									JSUtil.Alert(this,"输入的分类编号类型(不在0-9,a-z,A-Z范围)有误，请重新输入！");
									Session.Remove("Event");
									return;
								}
							}
							if (TextBox2.Text == "") {
								JSUtil.Alert(this,"分类名称不能为空！");
                                Session.Remove("Event");
								return;
							}
							
                            GetEncodeRule_FLBH();

                            int mFLJC = 0;

                            // The level is the one whose total length equals the code length.
                            // mFLJC stays 0 when no level fits, such as a 3-character code under
                            // rule '223'.
                            for (int i = 1; i < this.arrEncodeRule.Length; i ++) {
                                if (TextBox1.Text.ToString().Length == this.arrEncodeRule[i][1]) {
                                    mFLJC = i; break;
                            }
				}
                            if (mFLJC == 0) {
                                string mEncodeRule = "";
                                for (int i=1;i<this.arrEncodeRule.Length;i++) {
                                    mEncodeRule += this.arrEncodeRule[i][0].ToString();
                                }
                                // The doubled backslashes leave \r\n\t in the script text, so
                                // JavaScript rather than C# turns them into a line break and a
                                // tab. The rule digits are listed as they are, e.g. '223'.
                                string sTemp = string.Format("您必须按照编码规则填写分类编号!\\r\\n\\t---您现在的编码规则是{0}",mEncodeRule);

                                string str = "<script language=javascript>\n";
	                            str = str + "\twindow.alert(\"" + sTemp + "\")\n";
	                            str = str + "</script>";

                                // The script key is the current time plus the first index not yet
                                // registered, so a second alert in the same request still gets its
                                // own block.
                                string mStr = System.DateTime.Now.ToString();
                                for (int i=0;i<10000;i++) {
                                    if (!IsClientScriptBlockRegistered(mStr+i)) {
                                        RegisterClientScriptBlock(mStr+i,str);
                                        break;
                                    }
                                }
                                return;
                            }

                            SqlCommand cmd = new SqlCommand();
                            
                            cmd.Connection = sqlConnection1;

                            // 判断父结点是否存在
                            sqlConnection1.Open();
                            // Every ancestor prefix is checked, starting from the nearest level.
                            // Under rule '223', code '0102003' checks '0102' and then '01', and
                            // the first missing one stops the save.
                            for (int i= mFLJC-1;i>0;i--) { 

                                bool mParentExist = false;
                                cmd.CommandText = "select 自动编号 from 工艺路线_量具分类 where 分类编号=@FLBH";
                                cmd.Parameters.Clear();
                                cmd.Parameters.Add(new SqlParameter("@FLBH", TextBox1.Text.ToString().Substring(0,this.arrEncodeRule[i][1])));
                                SqlDataReader rder = cmd.ExecuteReader();
                                if (rder.Read()) {
                                    mParentExist = true;
                                }
                                rder.Close();
                                if (!mParentExist) {
                                    JSUtil.Alert(this,string.Format("您所填写的分类编号的父结点ID({0})不存在!",TextBox1.Text.ToString().Substring(0,this.arrEncodeRule[i][1])));
                                    sqlConnection1.Close();
                                    return;
                                }
                            }
							
							// The new category is inserted with 末级标志 0 and its computed level. Any
							// failure of the insert is reported as an existing code.
							cmd.CommandText = "insert into 工艺路线_量具分类(分类编号,分类名称,分类级次,末级标志) values (@FLBH,@FLMC,@FLJC,0)";
							cmd.Parameters.Clear();
							cmd.Parameters.Add(new SqlParameter("@FLBH", TextBox1.Text.ToString()));
							cmd.Parameters.Add(new SqlParameter("@FLMC", TextBox2.Text.ToString()));
							cmd.Parameters.Add(new SqlParameter("@FLJC", mFLJC));
							try {
								cmd.ExecuteNonQuery();
                                DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,370,null,"量具分类增加成功!");
							}
							catch {
								JSUtil.Alert(this,"您填写的分类编号已经存在，请重新填写!");
                                sqlConnection1.Close();
								return;
							}
                            sqlConnection1.Close();
						}
						else {	// 修改 
							// In edit mode only the name is checked; this page runs no statement
							// for the edit.
							if (TextBox2.Text == "") {
								JSUtil.Alert(this,"分类名称不能为空！");
                                Session.Remove("Event");
								return;
							}
						}
                        
                        // Code and name are passed to the left frame through the session and its
                        // form is submitted. This happens after both an add and an edit.
                        Session.Add("NodeText", TextBox2.Text);
                        Session.Add("NodeID", TextBox1.Text);
						
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].measureclassify_left");
						DropDownList1.Visible = false;
						Label3.Visible = false;
						TextBox1.Enabled = false;
						TextBox2.Enabled = false;
						DropDownList1.Items.Clear();
						break;

					case "EditMeasure":	

						// Only the name can be changed. Setting IsEdit to 'yes' makes the next
						// SaveNode skip the insert.
						TextBox1.Enabled = false;
						TextBox2.Enabled = true;
						TextBox2.Text = Request.QueryString["MeasureName"].ToString();
						DropDownList1.Visible = false;
						Label3.Visible = false;
						Label4.Visible = false;
						Label5.Visible = true;
                        Session["IsEdit"] = "yes";
                        Session.Remove("Event");
						break;

					case "Delete":

                        // Only the code is put in Session NodeID before the left frame's form is
                        // submitted; this page deletes nothing itself.
                        Session.Add("NodeID", Request.QueryString["MeasureID"].ToString());
						TextBox1.Enabled = false;
						TextBox2.Enabled = false;
						TextBox1.Text = "";
						TextBox2.Text = "";
						DropDownList1.Visible = false;
						Label3.Visible = false;

						JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].measureclassify_left");

						break;

					case "bar2exit": 
						
						// Restores a read-only view and, when MeasureID is present, the clicked
						// node's values.
						TextBox1.Enabled = false;
						TextBox2.Enabled = false;
						DropDownList1.Visible = false;
						Label3.Visible = false;
						Label4.Visible = false;
						Label5.Visible = false;
						if (Request.QueryString["MeasureID"] != null) {
							TextBox1.Text = Request.QueryString["MeasureID"];
							TextBox2.Text = Request.QueryString["MeasureName"];
						}
                        Session.Remove("Event");
						break;
						
				}
			}
		}

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// As a change event, this runs after Page_Load on the postback, so the Event handling has
        /// already happened. Adding a sibling starts the code with the parent's prefix: under rule
        /// '223', ID '0102' gives '01', and a level-1 ID gives ''. Adding a child starts the code
        /// with the whole ID.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, System.EventArgs e) {
			if (DropDownList1.SelectedItem.Text == "添加同级分类") {

                GetEncodeRule_FLBH();

                int mFLJC = 0;
                for (int i=1;i<this.arrEncodeRule.Length;i++){
                    if (Request.QueryString["MeasureID"].ToString().Length == arrEncodeRule[i][1]) {
                        mFLJC = i;
                        break;
                    }
                }

                TextBox1.Text = Request.QueryString["MeasureID"].ToString().Substring(0,mFLJC>0 ? this.arrEncodeRule[mFLJC-1][1] : 0);
			}
			if (DropDownList1.SelectedItem.Text == "添加下级分类")
				TextBox1.Text = Request.QueryString["MeasureID"].ToString();
			TextBox2.Text = "";
			TextBox1.Enabled = true;
			TextBox2.Enabled = true;
		}
	}
}

/*
 * Drives the toolbar frame of the step-handling dialog. On the first load it reads the record
 * array from Session["ReceiveTop"]. For a fixed flow whose current step is the last defined one,
 * it relabels btnNextstep to 办结. A click on that button stores "Save" or "SaveEnd" in
 * Session["Event"], depending on the label, and submits the body frame's form, whose Page_Load
 * does the database write.
 */
using System;

namespace brametra.office.ComManage
{
	using CustomControl;
	using Microsoft.Web.UI.WebControls;
    using System.Configuration;
    using System.Data.SqlClient;
    using System.Data;

    public class flowWork_mainTransact_top : System.Web.UI.Page
    {
        protected Toolbar Toolbar1;
        private ToolbarButton theButton;

        private void Page_Load(object sender, System.EventArgs e)
        {
		            
            if (Session["ReceiveTop"]!=null)
            {
                // The key is removed once it is read, so the check runs only on the first load. It
                // is separate from Session["Receive"] because the body frame reads and removes
                // that key.
                string[] content=(string[])Session["ReceiveTop"];
                Session.Remove("ReceiveTop");
                ViewState["Info"]=content;	
                if(content[1]=="固定流程")
                {								
                    //检索与该流程对应的所有的步骤
                    string verystr=" select 步骤名称 from 协同办公_步骤名称 ,协同办公_流程名称 "+
                        " where 协同办公_步骤名称.流程编号=协同办公_流程名称.流程编号 "+
                        " and  协同办公_流程名称.流程编号=@flowId  ";
                    // This is the same step count the body frame uses, so both frames agree on
                    // whether a next step exists. Fill opens and closes the new connection itself.
                    SqlDataAdapter adapter=new SqlDataAdapter(verystr,
                        new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]));
                    adapter.SelectCommand.Parameters.Add(new SqlParameter("@flowId",content[7]));
                    DataTable dtStepName=new DataTable("步骤名称");
                    adapter.Fill(dtStepName);
                    // Example: at step 2 of 3 the button keeps its label, while at step 3 the test
                    // 3 < 3 fails and the label becomes 办结.
                    if(Convert.ToInt32(content[4])<dtStepName.Rows.Count)
                    {
                        return;
                    }
                    else
                    {
                        Session.Remove("Event");
                        theButton= UIUtil.GetToolbarButtonByID(Toolbar1,"btnNextstep");
                        if( theButton==null) return;
                        theButton.Text="办结";
                        theButton.ImageUrl="../../images/confirm.png";
                    }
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        #endregion

        private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
        {
            theButton= UIUtil.GetToolbarButtonByID(Toolbar1,"btnNextstep");						
            // Buttons are told apart by the sender's ToString text. The button label, not a
            // separate flag, chooses the event: 转交 gives "Save" and 办结 gives "SaveEnd"; any other
            // label does nothing.
            if (sender.ToString()=="ToolbarButton - btnNextstep")
            {
                if (theButton.Text=="转交")
                {													
                    Session["Event"]="Save";
                    JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowWork_mainTransact_main");																											
                }
                else if(theButton.Text=="办结")
                {					
                    Session["Event"]="SaveEnd";
                    JSUtil.SubmitForm(this,"parent.frames['frame_main'].flowWork_mainTransact_main");
                }																			
            }
            // Exit clears any pending event and returns "SubmitForm" just as a save does, then
            // closes the window.
            if(sender.ToString()=="ToolbarButton - btnExit")
            {
                Session.Remove("Event");				
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                JSUtil.CloseWindow(this);
            }			

        }

    }
}

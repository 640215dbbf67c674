// Stand-in for Crystal Reports for .NET, namespace CrystalDecisions.Web (CrystalDecisions.Web.dll):
// CrystalReportViewer, which shows the stand-in ReportDocument as plain HTML (report name, selection
// formulas, parameter values) on one page. Own code written from the callers in src/.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Web
{
	public class NavigateEventArgs : EventArgs
	{
		private int newPageNumber;

		public NavigateEventArgs(int newPageNumber)
		{
			this.newPageNumber = newPageNumber;
		}

		public int NewPageNumber
		{
			get { return newPageNumber; }
		}
	}

	public delegate void NavigateEventHandler(object source, NavigateEventArgs e);

	public class CrystalReportViewer : WebControl
	{
		private object reportSource;
		private bool displayGroupTree = true, displayToolbar = true, separatePages = true;
		private int pageZoomFactor = 100;

		public event NavigateEventHandler Navigate;

		public CrystalReportViewer() : base(HtmlTextWriterTag.Div)
		{
		}

		public object ReportSource
		{
			get { return reportSource; }
			set { reportSource = value; }
		}

		public bool DisplayGroupTree
		{
			get { return displayGroupTree; }
			set { displayGroupTree = value; }
		}

		public bool DisplayToolbar
		{
			get { return displayToolbar; }
			set { displayToolbar = value; }
		}

		public bool SeparatePages
		{
			get { return separatePages; }
			set { separatePages = value; }
		}

		public int PageZoomFactor
		{
			get { return pageZoomFactor; }
			set { pageZoomFactor = value; }
		}

		public void Zoom(int zoomFactor)
		{
			pageZoomFactor = zoomFactor;
		}

		// The stand-in report is one page: every page move lands on page 1.
		public void ShowFirstPage() { ShowNthPage(1); }
		public void ShowLastPage() { ShowNthPage(1); }
		public void ShowNextPage() { ShowNthPage(1); }
		public void ShowPreviousPage() { ShowNthPage(1); }

		public void ShowNthPage(int pageNumber)
		{
			if (Navigate != null)
				Navigate(this, new NavigateEventArgs(1));
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			ReportDocument rd = reportSource as ReportDocument;
			if (rd == null)
				return;
			if (pageZoomFactor != 100)
				writer.Write("<div style=\"zoom:" + pageZoomFactor + "%\">");
			writer.Write(rd.ToHtml());
			if (pageZoomFactor != 100)
				writer.Write("</div>");
		}
	}
}

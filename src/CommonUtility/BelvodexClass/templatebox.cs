/*
 * Template that, when instantiated, adds the BoundBox held in its public Box field to the given
 * container, so Box must be assigned first.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
namespace brametra.CommonUtility.BelvodexClass
{
	/// <summary>
	/// Summary description for TemplateBox.
	/// </summary>
	public class TemplateBox:ITemplate
	{
		private string _sColName;

		public BoundBox Box;

		public TemplateBox(string ColumnName)
		{
			_sColName=ColumnName;
		}

		public void InstantiateIn(Control container)
		{
			container.Controls.Add(Box);
		}
	}
}

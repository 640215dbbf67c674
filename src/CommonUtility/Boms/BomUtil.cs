/*
 * Mirrors a built Bom into a TreeView: one top-level tree node per product, then recursion that
 * adds each BomNode's children beneath it in order. Nothing is added until Construct has filled
 * Products.
 */
namespace brametra.CommonUtility.Boms
{
	using System;
	using Microsoft.Web.UI.WebControls;                 // TreeView,     always here

	public class BomUtil
	{
		public BomUtil()
		{
		}
		static public void FillTreeView(Bom bm,TreeView tv)
		{
			if(bm.Products==null)
			{
				return;
			}
			foreach(BomNode bmNode in bm.Products)
			{
				TreeNode tvNode=new TreeNode();
				tv.Nodes.Add(tvNode);
				FillTreeView(bmNode,tvNode);
			}
		}
		static public void FillTreeView(BomNode bmNode,TreeNode tvNode)
		{
			TreeNode tvChild;
			// Products, having no Parent, show their configuration list and net requirement.
			// Components also show Configure, stock and ratio, and stock stays 0 until
			// CalRequisite runs.
			if(bmNode.Parent==null)
			{
				string strProdConf="";
				if(bmNode.ProductConfigure!=null)
				{
					strProdConf=String.Join(",",bmNode.ProductConfigure);
				}
				tvNode.Text=bmNode.BomID+"，配制（"+strProdConf+"），需求（"+bmNode.NetRequisite.ToString()+"）";
			}
			else
			{
				tvNode.Text=bmNode.BomID+"，配制（"+bmNode.Configure+"），需求（"+bmNode.NetRequisite.ToString()+"），库存（"+bmNode.Stock.ToString()+"），倍率（"+bmNode.Ratio.ToString()+"）";
			}
			if(bmNode.Children==null)
			{
				return;
			}
			foreach(object oNode in bmNode.Children)
			{
				BomNode nodeChild=(BomNode)(oNode);
				tvChild=new TreeNode();
				tvNode.Nodes.Add(tvChild);
				FillTreeView(nodeChild,tvChild);
			}
		}
	}
}

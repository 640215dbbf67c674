/*
 * One occurrence of an item in the expanded bill, with tree links (Parent, Children), links in its
 * item's occurrence chain (Next, Prev, deepest first) and the quantities computed for it.
 * CalRequisite draws on the stock in the container's ItemHash entry, InsertByNext threads a node
 * into the chain by level, and Fill writes a subtree out as rows.
 */
using brametra.CommonUtility.Collections;

namespace brametra.CommonUtility.Boms
{
	public class BomNode
	{
		public string BomID="";
		public string BomPath="";
		public bool BoolTag=false;
		public Bom BomContainer;
		public double Ratio=0;
		public string Configure="";
		public double GrossRequisite=0;
		public double NetRequisite=0;
		public double Stock=0;
		public LinkList Children;
		public int LevelCode=0;
		public BomNode Parent;
		public BomNode Next;
		public BomNode Prev;
		public string[] ProductConfigure;

		public BomNode()
		{
		}

		public void CalRequisite()
		{
			// A nonzero gross is kept; otherwise gross is the parent's net times Ratio. Example:
			// stock 10 and gross 4 give net 0, Stock 4 and 6 left in the map. A later occurrence
			// with gross 8 then gets net 2 and Stock 6, and leaves 0 in the map.
			if(GrossRequisite==0)
			{
				// 如果是内部件,则以父件的净需为毛需跟父件倍率的乘积为其毛需，
				// 这方面本类可能无权对基本项目调用
				GrossRequisite=Parent.NetRequisite*Ratio;
			}
			object oItem=BomContainer.ItemHash[BomID];
			if(oItem!=null)
			{
				BomItemMap item=(BomItemMap)(oItem);
				Stock=item.Stock;
				// 如果对应的偏置链表指向节点存在,说明在原料库里有该种原料
				if(Stock>GrossRequisite)
				{
					NetRequisite=0;
					item.Stock=Stock-GrossRequisite;
					Stock=GrossRequisite;
				}
				else
				{
					NetRequisite=GrossRequisite-Stock;
					Stock=item.Stock;
					item.Stock=0;
				}
			}
			else
			{
				NetRequisite=GrossRequisite;
			}
		}

		public void InsertByNext(BomNode nodeInsert)
		{
			BomNode nodeInList=this;
			// Bom.Construct calls this on the head only for a shallower node, so the node never
			// lands before the head. With chain levels 3,2,1, a level-2 node goes before the
			// existing 2, and a level-0 node is appended after the 1.
			while(nodeInList.Next!=null)
			{
				if(nodeInsert.LevelCode>=nodeInList.LevelCode)
				{
					break;
				}
				nodeInList=nodeInList.Next;
			}
			if(nodeInList.Next==null && nodeInsert.LevelCode<nodeInList.LevelCode)
			{
				nodeInsert.Prev=nodeInList;
				nodeInsert.Next=null;
				nodeInList.Next=nodeInsert;
				return;
			}
			// 如果结点级数小则插在当前位置的后面
			nodeInsert.Next=nodeInList;
			nodeInsert.Prev=nodeInList.Prev;
			// 如果邻插入位置对象尚有父对象,则应使父对象指向插入的节点
			if(nodeInList.Prev!=null)
			{
				nodeInList.Prev.Next=nodeInsert;
			}
			nodeInList.Prev=nodeInsert;
		}

		public void Fill(System.Data.DataTable dtBom)
		{
			// 输出需求表
			if(Children==null)
			{
				return;
			}
			foreach(object oNode in Children)
			{
				BomNode Child=(BomNode)(oNode);
				string[] dr=new string[3];
				dr[0]=Child.BomPath;
				dr[1]=Child.BomID;
				dr[2]=Child.NetRequisite.ToString();
				dtBom.Rows.Add(dr);
				Child.Fill(dtBom);
			}
		}
	}
}

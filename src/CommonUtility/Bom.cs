/*
 * Expands products into a multi-level bill of materials from the database and works out each
 * component's net requirement against shared stock. Construct turns each input row into a level-0
 * product node. It then walks the tree breadth-first, reading children through the bomGetSubItem
 * procedure and indexing every node in ItemHash by item ID; stock is read once per item through
 * bomGetItemStock. Repeat occurrences of an item are linked into a Next/Prev chain. CalRequisite
 * must follow Construct: it walks breadth-first again and lets an occurrence compute only once it
 * heads its chain, so each item's stock is handed out in chain order. OutputRequisite and
 * OutputRequisiteXML then list each component's path, ID and net requirement.
 */
using System.Web;                            
using System.Web.SessionState;                       
namespace brametra.CommonUtility
{
namespace Boms
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using System.IO;
	using brametra.CommonUtility.Collections;
	using Microsoft.Web.UI.WebControls;                 // TreeView,     always here
	public class Bom
	{
		private int m_iItemCapacity=0;
		/// <summary>
		/// Starting size of the traversal queues; Construct raises it to the longest queue seen, so
		/// later queues start at that size.
		/// </summary>
		private int m_iSearchCapacity=0;
		public string ConnectionString;
		public ArrayList Products;
		/// <summary>
		/// Maps an item ID to its BomItemMap: one entry per distinct item, however often the item
		/// occurs in the tree.
		/// </summary>
		public Hashtable ItemHash;
		private SqlConnection m_conGetItemStock = new SqlConnection();
		private SqlCommand m_cmdGetItemStock = new SqlCommand();
		private SqlConnection m_conGetSubItem = new SqlConnection();
		private SqlCommand m_cmdGetSubItem = new SqlCommand();
		public Bom()
		{
		}

		public Bom(int iItemCapacity,int iSearchCapacity)
		{
			m_iItemCapacity=iItemCapacity;
			m_iSearchCapacity=iSearchCapacity;
		}

		/// <summary>
		/// Closes whichever connection is still open, such as after Construct(DataTable) threw
		/// before reaching its own Close calls.
		/// </summary>
		~Bom()
		{
			if(m_conGetItemStock.State==ConnectionState.Open || m_conGetItemStock.State==ConnectionState.Executing)
			{
				m_conGetItemStock.Close();
			}
			if(m_conGetSubItem.State==ConnectionState.Open || m_conGetSubItem.State==ConnectionState.Executing)
			{
				m_conGetSubItem.Close();
			}

		}

		private bool IsInArray(string oItem,string[] arrayItems)
		{
			if(arrayItems==null)
			{
				return(false);
			}
			for(int a=0;a<=arrayItems.GetUpperBound(0);a++)
			{
				if(arrayItems[a]==oItem)
				{
					return(true);
				}
			}

			return(false);
		}

		/// <summary>
		/// True only when every entry of arrayChildren is in arrayContainer; null children give
		/// false, and an empty array gives true. Matching is exact, so " B" from splitting "A, B"
		/// on commas does not match "B".
		/// </summary>
		public bool IsInArray(string[] arrayChildren,string[] arrayContainer)
		{
			if(arrayChildren==null)
			{
				return(false);
			}
			for(int a=0;a<=arrayChildren.GetUpperBound(0);a++)
			{
				if(!IsInArray(arrayChildren[a],arrayContainer))
				{
					return(false);
				}
			}

			return(true);
		}


		private void PrepareCmdGetItemStock()
		{
			m_cmdGetItemStock.Connection=m_conGetItemStock;
			m_cmdGetItemStock.CommandTimeout=900;
			m_cmdGetItemStock.CommandText="bomGetItemStock";
			m_cmdGetItemStock.CommandType=CommandType.StoredProcedure;
			m_cmdGetItemStock.Parameters.Add("@ItemID",SqlDbType.NVarChar,20);
		}

		private void PrepareCmdGetSubItem()
		{
			m_cmdGetSubItem.Connection=m_conGetSubItem;
			m_cmdGetSubItem.CommandTimeout=900;
			m_cmdGetSubItem.CommandText="bomGetSubItem";
			m_cmdGetSubItem.CommandType=CommandType.StoredProcedure;
			m_cmdGetSubItem.Parameters.Add("@ParentID",SqlDbType.NVarChar,20);
		}

		/// <summary>
		/// Only a Double result counts as stock; null, DBNull or any other type, such as a decimal,
		/// gives 0.
		/// </summary>
		private double GetItemStock(string strItemID)
		{
			m_cmdGetItemStock.Parameters[0].Value=strItemID;
			object theObject=m_cmdGetItemStock.ExecuteScalar();
			if(theObject!=null && theObject.GetType().Name=="Double")
			{
				return((double)(theObject));
			}
			else
			{
				return(0);
			}
		}

		/// <summary>
		/// The open reader keeps m_conGetSubItem busy, so it must be closed before the next call;
		/// Construct closes it after reading all rows.
		/// </summary>
		private SqlDataReader GetSubItem(string strParentID)
		{
			m_cmdGetSubItem.Parameters[0].Value=strParentID;
			SqlDataReader theReader=m_cmdGetSubItem.ExecuteReader(CommandBehavior.Default);
			return(theReader);
		}


		private LinkList GetSubItemInBom(string strParentID)
		{
			object oItemPrevious=ItemHash["strParentID"];
			if(oItemPrevious==null)
			{
				// 找不到以前的记录则返回一个空值
				return(null);
			}
			BomNode nodeItemPrevious=(BomNode)(oItemPrevious);
			// Follows Next until it reaches a node whose Children are set, or the chain's end. A
			// non-null result makes Construct copy that subtree instead of querying the database.
			while(nodeItemPrevious.Children == null && nodeItemPrevious.Next!=null)
			{
				// 沿以前的记录向前搜索，直到找到已展开的记录或者没有更前的记录
				nodeItemPrevious=(BomNode)(nodeItemPrevious.Next);
			}
			return(nodeItemPrevious.Children);
		}

		private void Construct()
		{
			Queue SearchingQueue;
			if(m_iSearchCapacity>0)
			{
				SearchingQueue=new Queue(m_iSearchCapacity);
			}
			else
			{
				SearchingQueue=new Queue();
			}
			for(int a=0;a<Products.Count;a++)
			{
				SearchingQueue.Enqueue(Products[a]);
			}
			while(SearchingQueue.Count>0)
			{
				BomNode nodeParent=(BomNode)(SearchingQueue.Dequeue());
				LinkList bomChildren=GetSubItemInBom(nodeParent.BomID);
				// Each child is copied into a new node, so the same item under different parents
				// gets its own parent, level, path and quantities.
				if(bomChildren!=null)
				{
					// 如果已经被扩展了,则不要再读来自数据库的记录了
					nodeParent.Children=new LinkList();
					foreach(object oNode in bomChildren)
					{
						BomNode nodeChild=(BomNode)(oNode);
						BomNode nodeItem=new BomNode();
						nodeItem.BomID=nodeChild.BomID;
						nodeItem.Ratio=nodeChild.Ratio;
						nodeItem.Configure=nodeChild.Configure;
						nodeItem.Parent=nodeParent;
						nodeItem.BomContainer=nodeParent.BomContainer;
						nodeItem.LevelCode=nodeParent.LevelCode+1;
						nodeItem.ProductConfigure=nodeParent.ProductConfigure;
						// For example, product P1 with child C2 gives "P1,C2", and C2's child C3
						// gives "P1,C2,C3".
						nodeItem.BomPath=nodeParent.BomPath+","+nodeItem.BomID;
						nodeParent.Children.Add(nodeItem);
						SearchingQueue.Enqueue(nodeItem);
					}
				}
				else
				{
					// 如果还没有被展开
					nodeParent.Children=new LinkList();
					SqlDataReader bomChildrenReader=GetSubItem(nodeParent.BomID);
					while(bomChildrenReader.Read())
					{
						BomNode nodeItem=new BomNode();
						// Column 0 is the child ID, trimmed; column 1 is the ratio, which must
						// come back as a float or the cast throws. Column 2 counts as the
						// configuration only when it is a string, so DBNull leaves "".
						nodeItem.BomID=((string)(bomChildrenReader[0])).Trim();
						nodeItem.Ratio=(double)(bomChildrenReader[1]);
						if(bomChildrenReader[2].GetType().Name=="String")
						{
							nodeItem.Configure=(string)(bomChildrenReader[2]);
						}
						nodeItem.Parent=nodeParent;
						nodeItem.BomContainer=nodeParent.BomContainer;
						nodeItem.LevelCode=nodeParent.LevelCode+1;
						nodeItem.ProductConfigure=nodeParent.ProductConfigure;
						nodeItem.BomPath=nodeParent.BomPath+","+nodeItem.BomID;
						nodeParent.Children.Add(nodeItem);
						SearchingQueue.Enqueue(nodeItem);
					}
					bomChildrenReader.Close();
				}
				object oItemIndexed=ItemHash[nodeParent.BomID];

				if(oItemIndexed==null)
				{
					// 如果没有被索引过,则生成新索引
					BomItemMap itemmap=new BomItemMap(nodeParent,GetItemStock(nodeParent.BomID));
					ItemHash[nodeParent.BomID]=itemmap;

				}
				else
				{
					// 如果已经被索引过, 则按照出现顺序在索引链表中插入

					// 找到当前的最低级数
					if(nodeParent.LevelCode>=((BomItemMap)(ItemHash[nodeParent.BomID])).LowLevelCode)
					{
						// 如果当前量形成新的索引顶层,则直接在头部插入
						BomItemMap itemmap=(BomItemMap)oItemIndexed;
						nodeParent.Next=itemmap.Node;
						itemmap.Node.Prev=nodeParent;
						itemmap.Node=nodeParent;
						itemmap.LowLevelCode=nodeParent.LevelCode;
					}
					else
					{
						BomItemMap itemmap=(BomItemMap)oItemIndexed;
						itemmap.Node.InsertByNext(nodeParent);
					}
				}
				if(SearchingQueue.Count>m_iSearchCapacity)
				{
					m_iSearchCapacity=SearchingQueue.Count;
				}
			}
		}

		public void Construct(DataTable dtProduct)
		{
			m_conGetItemStock.ConnectionString=ConnectionString;
			m_conGetItemStock.Open();
			PrepareCmdGetItemStock();
			m_conGetSubItem.ConnectionString=ConnectionString;
			m_conGetSubItem.Open();
			PrepareCmdGetSubItem();
			this.Products=new ArrayList();
			if(m_iItemCapacity > 0)
			{
				ItemHash=new Hashtable(m_iItemCapacity);
			}
			else
			{
				ItemHash=new Hashtable();
			}
			// 构造基本项目节点队列
			for(int a=0;a<dtProduct.Rows.Count;a++)
			{
				BomNode nodeProduct=new BomNode();
				nodeProduct.BomContainer=this;
				// The product ID is cast to string and not trimmed; its path starts as the ID
				// alone.
				nodeProduct.BomID=(string)(dtProduct.Rows[a][0]);
				nodeProduct.BomPath=nodeProduct.BomID;
				nodeProduct.LevelCode=0;
				// A Double quantity is used as is and text is parsed; any other type, or text that
				// fails to parse, leaves GrossRequisite at 0.
				if(dtProduct.Rows[a][1].GetType().Name=="Double")
				{
					nodeProduct.GrossRequisite=(double)(dtProduct.Rows[a][1]);
				}
				else if(dtProduct.Rows[a][1].GetType().Name=="String")
				{
					try
					{
						nodeProduct.GrossRequisite=double.Parse((string)(dtProduct.Rows[a][1]));
					}
					catch
					{
						// do nothing
					}
				}
				// 以基本项目(即定购数)为初始的毛需求(加工成本数)
				// 给以基本项目节点的净需求因为它的库存还未计算,所以暂时指向毛需求
				nodeProduct.NetRequisite=nodeProduct.GrossRequisite;
				// An optional third column holds comma-separated codes, so "A,B" gives {"A","B"}.
				// Only the whole string is trimmed, and a blank one leaves ProductConfigure null.
				if(dtProduct.Rows[a].ItemArray.GetUpperBound(0)>=2 && dtProduct.Rows[a][2].GetType().ToString()!="System.DBNull")
				{
					// xml序列化不认识dbnull这个类型,会报异常，抛弃当前这行记录
					string strProdCfg=((string)dtProduct.Rows[a][2]).Trim();
					if(strProdCfg!="")
					{
						nodeProduct.ProductConfigure=strProdCfg.Split(',');
					}
				}
				Products.Add(nodeProduct);
			}
			Construct();
			m_conGetItemStock.Close();
			m_conGetSubItem.Close();
		}

		/// <summary>
		/// Unreadable XML, or a result with no table, returns without building anything and leaves
		/// Products as it was. ReadXml without a schema infers string columns, which is why
		/// quantities may arrive as text.
		/// </summary>
		public void Construct(string xmlDSProduct)
		{
			StringReader strReader=new StringReader(xmlDSProduct);
			DataSet dsProduct=new DataSet();
			try
			{
				dsProduct.ReadXml(strReader);
			}
			catch
			{
				strReader.Close();
				return;
			}
			strReader.Close();
			if(dsProduct.Tables.Count==0)
			{
				return;
			}
			DataTable dtProduct=dsProduct.Tables[0];

			Construct(dtProduct);
		}

		public void CalRequisite()
		{
			// 对原料进行迭代计算
			if(this.Products==null)
			{
				return;
			}
			Queue _Queue;
			if(m_iSearchCapacity>0)
			{
				_Queue=new Queue(m_iSearchCapacity);
			}
			else
			{
				_Queue=new Queue();
			}
			for(int a=0;a<Products.Count;a++)
			{
				_Queue.Enqueue(Products[a]);
			}
			while(_Queue.Count>0)
			{
				BomNode _node=(BomNode)(_Queue.Dequeue());
				// Products are never computed: their net requirement stays the ordered quantity
				// and they take no stock.
				if(_node.Parent==null)
				{
					// 如果是基本项目,则不用计算库存,只把其索引杀掉即可
					if(_node.Children!=null)
					{
						foreach(object oNode in _node.Children)
						{
							BomNode nodeChild=(BomNode)(oNode);
							// A child with Prev set waits for the occurrence ahead of it in its
							// item's chain. BoolTag marks a node already queued through the chain,
							// so its parent does not queue it twice.
							if(nodeChild.Prev==null && nodeChild.BoolTag==false)
							{
								_Queue.Enqueue(nodeChild);
							}
						}
					}
					// 有时候会出现其它节点挂在这个节点下面作为子节的情况
					// 需要对某些节点(即出现的节点头)进行后继计算
					// 从后往前算这些项目略有些不妥，但应该影响不大
					// 光注销那个节点不行，那样要设一个断点成一个新头
					// 这样没法保证指向那个节点尾的节点不被修改
					// 按目前的算法，这样的结点不存在
					if(_node.Next!=null)
					{
						_node.Next.Prev=null;
						_Queue.Enqueue(_node.Next);
					}
				}
				else
				{	
					// Only a chain head or a released node computes, so the chain head, the item's
					// deepest occurrence, takes stock first and shallower ones follow as they are
					// released.
					if(_node.Prev==null)
					{
						if(_node.Configure.Trim()=="" || _node.ProductConfigure==null || _node.ProductConfigure[0].Trim()=="")
						{
							// 本身就不是配制品或者检索不出来配制品就直接计算
							_node.CalRequisite();
						}
						else
						{
							string[] nodeconf=_node.Configure.Split(',');
							// The component is computed only when every configuration it lists is
							// among the product's. Otherwise its quantities stay 0, and its
							// descendants derive a gross requirement of 0.
							if(IsInArray(nodeconf,_node.ProductConfigure))
							{
								// 若其要求的配制项目都在检索出的配制项目中就计算，否则就直接落下
								_node.CalRequisite();
							}
						}
						if(_node.Children!=null)
						{
							foreach(object oNode in _node.Children)
							{
								BomNode nodeChild=(BomNode)(oNode);
								// 如果还没有被计算过,则进入队列准备计算
								// 如果该项目已经有反向找到的需求,则跳过,待计算比
								// 如果该项目计算过,则Prev指向空
								if(nodeChild.Prev==null && nodeChild.BoolTag==false)
								{
									_Queue.Enqueue(nodeChild);
								}
							}
						}
						// 有时候会出现其它节点挂在这个节点下面作为子节的情况
						// 需要对某些节点(即出现的节点头)进行后继计算
						// 从后往前算这些项目略有些不妥，但应该影响不大
						// 光注销那个节点不行，那样要设一个断点成一个新头
						// 这样没法保证指向那个节点尾的节点不被修改
						// 按目前的算法，这样的结点不存在
						if(_node.Next!=null)
						{
							// Clearing Prev lets the next occurrence compute; BoolTag keeps its
							// own parent from queueing it again.
							_node.Next.Prev=null;
							_node.Next.BoolTag=true;
							_Queue.Enqueue(_node.Next);
						}
					}
					else
					{
						// 如果该项目已经有反向找到的需求可又暂时受牵制,则跳过,待计算比
						continue;
					}
				}
			}
		}

		public DataTable OutputRequisite()
		{
			if(this.Products==null)
			{
				return(null);
			}
			DataTable dtBom=new DataTable("需求量");
			DataColumn cl;
			cl=new DataColumn("路径",System.Type.GetType("System.String"));
			dtBom.Columns.Add(cl);
			cl=new DataColumn("编号",System.Type.GetType("System.String"));
			dtBom.Columns.Add(cl);
			cl=new DataColumn("需求",System.Type.GetType("System.String"));
			dtBom.Columns.Add(cl);
			foreach(BomNode _node in Products)
			{
				// Fill writes only each product's descendants, depth-first, with a parent's row
				// before its children's rows.
				_node.Fill(dtBom);
			}
			return(dtBom);
		}

		public string OutputRequisiteXML()
		{
			DataTable dtOutput=this.OutputRequisite();

			if(dtOutput==null)
			{
				return(null);
			}
			DataSet dsOutput=new DataSet();
			dsOutput.Tables.Add(dtOutput);
			StringWriter strWriter;
			System.Text.StringBuilder xmlDSBom=new System.Text.StringBuilder();
			strWriter=new StringWriter(xmlDSBom);
			dsOutput.WriteXml(strWriter);
			strWriter.Close();
			return(strWriter.ToString());
		}
	}
}
}

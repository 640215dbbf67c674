/*
 * An append-only singly linked list that holds BomNode children. Add keeps both head and tail, so
 * each append takes constant time and items enumerate in insertion order. The enumerator starts at
 * a dummy item ahead of the head, so the first MoveNext lands on the head and Reset goes back
 * before it.
 */
using System.Collections;

namespace brametra.CommonUtility.Collections
{
	public class LinkList:IEnumerable
	{
		private LinkListItem m_itemHead;
		private LinkListItem m_itemTail;

		public LinkList()
		{
		}

		public LinkListItem Head
		{
			get
			{
				return (m_itemHead);
			}
		}

		public void Add(object objItem)
		{
			if(m_itemHead==null)
			{
				m_itemHead=new LinkListItem(objItem);
				m_itemTail=m_itemHead;
				return;
			}
			else
			{
				m_itemTail.Next=new LinkListItem(objItem);
				m_itemTail=m_itemTail.Next;
			}
		}

		public IEnumerator GetEnumerator()
		{
			LinkListItemEnumerator _LLItemEnumerator=new LinkListItemEnumerator(this);
			return(_LLItemEnumerator);
		}

	}

	public class LinkListItem
	{
		public object Inner;
		public LinkListItem Next;

		public LinkListItem()
		{
		}

		public LinkListItem(object objInner)
		{
			Inner=objInner;
		}
	}

	public class LinkListItemEnumerator:IEnumerator
	{
		private LinkListItem m_itemCurrent;
		private LinkListItem m_itemHeadPrev;

		public LinkListItemEnumerator(LinkList theLinkList)
		{
			m_itemHeadPrev=new LinkListItem();
			// The head is read once here, so items added later are seen only if the list already
			// had a head.
			m_itemHeadPrev.Next=theLinkList.Head;
			m_itemCurrent=m_itemHeadPrev;
		}
		public object Current
		{
			get
			{
				return(m_itemCurrent.Inner);
			}
		}

		public void Reset()
		{
			m_itemCurrent=m_itemHeadPrev;
		}

		public bool MoveNext()
		{
			// After the end, m_itemCurrent is null and every further call returns false.
			if(m_itemCurrent==null)
			{
				return(false);
			}
			else
			{
				if(m_itemCurrent.Next==null)
				{
					m_itemCurrent=null;
					return(false);
				}
				else
				{
					m_itemCurrent=m_itemCurrent.Next;
					return(true);
				}
			}
		}
	}
}

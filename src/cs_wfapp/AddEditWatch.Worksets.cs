/*
 * Nested data holders inside the AddEditWatch form group CWatchLeaf objects and tree nodes for
 * each stage of a watch: retrieval, rule, delivery, filters, target and notification.
 * CNodeContainer links a tab page, a node type, an optional Form_WithTab and a tree node.
 * CTargetNodeContainer extends it with the delivery, notify and filter worksets that belong to a
 * target node. The constructors create the single leaves right away, but they leave the leaf
 * arrays and some root nodes null until callers assign them.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Timers;
using Microsoft.Win32;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;

namespace cs_wfapp
{
	public partial class AddEditWatch : System.Windows.Forms.Form, IAddRetrievalFolder, IAddRetrievalFTP, IAddRetrievalServer, IAddTarget, IListSelectTab, IAddDeliveryFolder, IAddDeliveryLegacyFTP, IAddDeliveryServer, IAddNotifyProcess, IAddNotifyWeb, IAddNotifyEmail, IAddFilter, IAddRule
	{
        #region CTreeLeaf things

        public class CRetrievalWorkset   
		{
			public	TreeNode		m_nodeRetrieveRoot;
			public	CWatchLeaf		m_RetrieveFile;
			public	CWatchLeaf		m_RetrieveFTP;
			/// <summary>
			/// The constructor leaves this null, and m_nodeRetrieveRoot too, so callers must assign
			/// them before use.
			/// </summary>
			public	CWatchLeaf[]	m_RetrieveServer;

			public CRetrievalWorkset()
			{
				this.m_RetrieveFile	= new CWatchLeaf();
				this.m_RetrieveFTP	= new CWatchLeaf();
			}

		}

		public class CRuleWorkset   
		{
			public	CWatchLeaf		m_RuleLeaf;

			public CRuleWorkset()
			{
				this.m_RuleLeaf= new CWatchLeaf();
			}

		}

		public class CDeliveryWorkSet   
		{
			public TreeNode			m_nodeDeliverRoot;
			public CWatchLeaf		m_DeliverFile;
			public CWatchLeaf		m_DeliverFTP;
			/// <summary>
			/// The constructor leaves this array null, unlike the root node and the single leaves.
			/// </summary>
			public CWatchLeaf[]		m_DeliverServer;

			public CDeliveryWorkSet()
			{
				this.m_nodeDeliverRoot	= new TreeNode();
				this.m_DeliverFile		= new CWatchLeaf();
				this.m_DeliverFTP		= new CWatchLeaf();
			}
		}

		public class CFiltersWorkset   
		{
			public TreeNode			m_node_FilterRoot;
			public CWatchLeaf		m_AFilter;
			public CWatchLeaf		m_VFilter;


			public CFiltersWorkset()
			{
				this.m_node_FilterRoot = new TreeNode();
				this.m_AFilter = new CWatchLeaf();
				this.m_VFilter = new CWatchLeaf();
			}
		}

		public class CTargetWorkset   
		{
			public CWatchLeaf		m_TargetLeaf;

			public CTargetWorkset()
			{
				this.m_TargetLeaf= new CWatchLeaf();
			}
		}

		public class CNotifyWorkset   
		{
			/// <summary>
			/// The constructor does not create this root, so it stays null until assigned.
			/// </summary>
			public TreeNode			m_node_NotifyRoot;
			public CWatchLeaf		m_NotifyEmail;
			public CWatchLeaf		m_NotifyWeb;
			public CWatchLeaf		m_NotifyProcess;


			public CNotifyWorkset()
			{
				this.m_NotifyEmail		= new CWatchLeaf();
				this.m_NotifyWeb			= new CWatchLeaf();
				this.m_NotifyProcess	= new CWatchLeaf();
			}
		}

		public class CNodeContainer   
		{
			public TabPage						m_TabPage;
			public E_NODE_TYPE					m_NodeType;

			public Form_WithTab					m_Form;
			public TreeNode						m_NewTreeNode;
			/// <summary>
			/// A new instance starts as false, and CloneContainer copies this flag to the copy.
			/// </summary>
			public bool							m_bIsNewForm = false;


			public CNodeContainer(TabPage TabPage)
			{
				m_TabPage			= TabPage;
				// The tab-page constructor leaves m_Form and m_NewTreeNode null.
				m_NodeType			= E_NODE_TYPE.NT_IRRELEVANT;
			}
			public CNodeContainer(Form_WithTab _Form,E_NODE_TYPE NodeType)
			{
				this.m_NodeType	= NodeType;
				this.m_Form	= _Form;
				// m_TabPage comes from the form only when a form is given, so a null form leaves
				// it null.
				if(_Form!=null)
					this.m_TabPage = _Form.GetTabPage();
			}
			public CNodeContainer CloneContainer()
			{
				CNodeContainer newContainer;
				newContainer = new CNodeContainer(this.m_Form,this.m_NodeType);
				// Copies this container's own tab page rather than the one the constructor just
				// got from GetTabPage.
				newContainer.m_TabPage = this.m_TabPage;

				if(m_NewTreeNode != null)
				{
					// TreeNode.Clone copies the node and its child nodes, so changes to the copy
					// don't affect this container's node, but m_Form stays a shared reference.
					newContainer.m_NewTreeNode = (TreeNode) this.m_NewTreeNode.Clone();
				}
				else
					newContainer.m_NewTreeNode = null;

                newContainer.m_bIsNewForm = this.m_bIsNewForm;

				return newContainer;
			}
		}

		public class CTargetNodeContainer:CNodeContainer
		{
			 public 	CDeliveryWorkSet	m_delivery_data;
			 public 	CNotifyWorkset[]	m_notify_data;
			 public 	CFiltersWorkset		m_filter_data;

			/// <summary>
			/// The three worksets are stored by reference, not copied, and the node type is always
			/// NT_USR_TARGET.
			/// </summary>
			public CTargetNodeContainer(Form_WithTab _Form,
									CDeliveryWorkSet delivery_data,
									CNotifyWorkset[] notify_data,
									CFiltersWorkset filter_data):base(_Form,E_NODE_TYPE.NT_USR_TARGET)
		{
			m_delivery_data		=	delivery_data;
			m_notify_data		=	notify_data;
			m_filter_data		=	filter_data;
			
		}
			public CTargetNodeContainer(TabPage TabPage):base(TabPage)
		{
			// This repeats what the base constructor already set, and the three workset fields
			// stay null.
			m_TabPage			= TabPage;
			m_NodeType			= E_NODE_TYPE.NT_IRRELEVANT;
		}
}

#endregion

	}
}

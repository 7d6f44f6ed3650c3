/*
 * Handles the callbacks that add or update parts of a watch, and keeps the watch tree, its tab
 * pages and its summary lists in step. Each AOU_ method takes the same path. When myform is null
 * or is the leaf's m_NewForm, it builds a new tab pane, loads the container into it, adds its page
 * to tabWatchTarget and fills a green tree node. Otherwise it only refreshes the existing node's
 * text through UpdateLeafString. Next it passes the container and tab page to the
 * Form_TabNodeListview forms stored in the Tags of the leaf root and some of its ancestors,
 * selects the tab unless the call is silent, and focuses the save button. The rule, target, filter
 * and server delivery variants first work out the node text from preset lists, the rule
 * enumeration or the server list; the rest of the file holds small control handlers and Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace cs_wfapp
{
	public partial class AddEditWatch : System.Windows.Forms.Form, IAddRetrievalFolder, IAddRetrievalFTP, IAddRetrievalServer, IAddTarget, IListSelectTab, IAddDeliveryFolder, IAddDeliveryLegacyFTP, IAddDeliveryServer, IAddNotifyProcess, IAddNotifyWeb, IAddNotifyEmail, IAddFilter, IAddRule
	{
		#region IAddNotifyProcess, IAddNotifyWeb, IAddNotifyEMail

		/// <summary>
		/// The notifier list is updated on three levels: the leaf root, its parent and its
		/// grandparent. Each of these nodes needs a CNodeContainer Tag whose m_Form is a
		/// Form_TabNodeListview, or the casts below throw InvalidCastException.
		/// </summary>
		public void AOU_NotifyProcess( Form_TabFormBaseClass myform, CWatchLeaf myleaf, CarbonIntWatches.CNotifyProcess cContainer, bool bIsSilent )
		{
			// This starts as the page of the existing form; the create branch replaces it with the
			// new pane's page, so the_tabPage is set on both paths before the list updates.
			TabPage the_tabPage = ( myform != null ? myform.GetTabPage() : null );

			// define new watch
			if( ( myform == myleaf.m_NewForm ) || ( myform == null ) )
			{
				Form_TabNotifyProcess newTabPane = new Form_TabNotifyProcess( myleaf, this );

				// The pane is filled from cContainer before its page goes into tabWatchTarget and
				// before the node refers to it.
				newTabPane.InitFormFromContainer( cContainer );

				// this also adds it to the corresponding listsets...
				tabWatchTarget.Controls.Add( newTabPane.GetTabPage() );
				
				// AddUpdateAssignProperLeaf returns the node to fill. Its Tag pairs the new pane
				// with NT_LIST_NOTIFIERS, which ties the tree entry to its tab page.
				TreeNode new_node = this.AddUpdateAssignProperLeaf( myform, myleaf );
				new_node.Text		= cContainer.strCommandLine;
				new_node.ForeColor	= Color.Green;
				new_node.Tag		= new CNodeContainer( newTabPane, E_NODE_TYPE.NT_LIST_NOTIFIERS );

				// Green marks the new node and its three ancestors as changed.
				myleaf.m_node_Root.ForeColor = Color.Green;
				myleaf.m_node_Root.Parent.ForeColor = Color.Green;
				myleaf.m_node_Root.Parent.Parent.ForeColor = Color.Green;

				// A silent call skips EnsureVisible and SelectTab, so the tree does not scroll and
				// the selected tab does not change.
				if( !bIsSilent )
				{
					new_node.EnsureVisible();
				}

				the_tabPage = newTabPane.GetTabPage();
			}
			else
			{
				// For an existing pane no node or page is created; only the displayed text follows
				// the new command line.
				UpdateLeafString( myform, myleaf, cContainer.strCommandLine );
			}

			// The same container is also added to the lists on the parent and grandparent levels
			// below, so each list on these three levels shows the new entry.
			CNodeContainer leaf_nc = ( CNodeContainer )myleaf.m_node_Root.Tag;
			Form_TabNodeListview theform = ( Form_TabNodeListview )leaf_nc.m_Form;
			theform.AddNotifyProcess( cContainer, the_tabPage );
			
			// update parent nodes
			CNodeContainer parent_nc = ( CNodeContainer )myleaf.m_node_Root.Parent.Tag;
			Form_TabNodeListview parent_form = ( Form_TabNodeListview )parent_nc.m_Form;
			parent_form.AddNotifyProcess( cContainer, the_tabPage );

			// update target nodes
			CNodeContainer target_cn = ( CNodeContainer ) myleaf.m_node_Root.Parent.Parent.Tag;
			Form_TabNodeListview target_form = ( Form_TabNodeListview ) target_cn.m_Form;
			target_form.AddNotifyProcess( cContainer, the_tabPage );

			if( !bIsSilent )
			{
				this.SelectTab( the_tabPage );
			}

			// Focus goes to the save button on every call, silent or not.
			this.btnSaveWatch.Focus();
		}

		/// <summary>
		/// Same flow as AOU_NotifyProcess, but the node text and the refreshed leaf text come from
		/// strURL, and the lists get it through AddNotifyWeb.
		/// </summary>
		public void AOU_NotifyWeb( Form_TabFormBaseClass myform, CWatchLeaf myleaf, CarbonIntWatches.CNotifyWeb cContainer, bool bIsSilent )
		{
			TabPage the_tabPage = ( myform != null ? myform.GetTabPage() : null );

			// define new watch
			if( ( myform == myleaf.m_NewForm ) || ( myform == null ) )
			{
				Form_TabNotifyWeb newTabPane = new Form_TabNotifyWeb( myleaf, this );

				newTabPane.InitFormFromContainer( cContainer );

				// this also adds it to the corresponding listsets...
				tabWatchTarget.Controls.Add( newTabPane.GetTabPage() );
				
				TreeNode new_node = this.AddUpdateAssignProperLeaf( myform, myleaf );
				new_node.Text		= cContainer.strURL;
				new_node.ForeColor	= Color.Green;
				new_node.Tag		= new CNodeContainer( newTabPane, E_NODE_TYPE.NT_LIST_NOTIFIERS );

				myleaf.m_node_Root.ForeColor = Color.Green;
				myleaf.m_node_Root.Parent.ForeColor = Color.Green;
				myleaf.m_node_Root.Parent.Parent.ForeColor = Color.Green;

				if( !bIsSilent )
				{
					new_node.EnsureVisible();
				}

				the_tabPage = newTabPane.GetTabPage();	
			}
			else
			{
				UpdateLeafString( myform, myleaf, cContainer.strURL );
			}

			CNodeContainer leaf_nc = ( CNodeContainer )myleaf.m_node_Root.Tag;
			Form_TabNodeListview theform = ( Form_TabNodeListview )leaf_nc.m_Form;
			theform.AddNotifyWeb( cContainer, the_tabPage );
			
			// update parent nodes
			CNodeContainer parent_nc = ( CNodeContainer )myleaf.m_node_Root.Parent.Tag;
			Form_TabNodeListview parent_form = ( Form_TabNodeListview )parent_nc.m_Form;
			parent_form.AddNotifyWeb( cContainer, the_tabPage );

			// update target nodes
			CNodeContainer target_cn = ( CNodeContainer ) myleaf.m_node_Root.Parent.Parent.Tag;
			Form_TabNodeListview target_form = ( Form_TabNodeListview ) target_cn.m_Form;
			target_form.AddNotifyWeb( cContainer, the_tabPage );

			if( !bIsSilent )
			{
				this.SelectTab( the_tabPage );
			}

			this.btnSaveWatch.Focus();
		}

		/// <summary>
		/// Same flow as AOU_NotifyProcess, with strReceipient as the node text and AddNotifyEmail
		/// on the leaf, parent and grandparent lists.
		/// </summary>
		public void AOU_NotifyEmail( Form_TabFormBaseClass myform, CWatchLeaf myleaf, CarbonIntWatches.CNotifyEmail cContainer, bool bIsSilent )
		{
			TabPage the_tabPage = ( myform != null ? myform.GetTabPage() : null );

			// define new watch
			if( ( myform == myleaf.m_NewForm ) || ( myform == null ) )
			{
				Form_TabNotifyEmail newTabPane = new Form_TabNotifyEmail( myleaf, this );

				newTabPane.InitFormFromContainer( cContainer );

				// this also adds it to the corresponding listsets...
				tabWatchTarget.Controls.Add( newTabPane.GetTabPage() );
				
				TreeNode new_node = this.AddUpdateAssignProperLeaf( myform, myleaf );
				new_node.Text		= cContainer.strReceipient;
				new_node.ForeColor	= Color.Green;
				new_node.Tag		= new CNodeContainer( newTabPane, E_NODE_TYPE.NT_LIST_NOTIFIERS );

				myleaf.m_node_Root.ForeColor = Color.Green;
				myleaf.m_node_Root.Parent.ForeColor = Color.Green;
				myleaf.m_node_Root.Parent.Parent.ForeColor = Color.Green;

				if( myleaf.m_node_Root.Parent.Parent != null )
				{
					myleaf.m_node_Root.Parent.Parent.ForeColor = Color.Green;
				}

				if( !bIsSilent )
				{
					new_node.EnsureVisible();
				}

				the_tabPage = newTabPane.GetTabPage();
			}
			else
			{
				UpdateLeafString( myform, myleaf, cContainer.strReceipient );
			}

			CNodeContainer leaf_nc = ( CNodeContainer ) myleaf.m_node_Root.Tag;
			Form_TabNodeListview theform = ( Form_TabNodeListview ) leaf_nc.m_Form;
			theform.AddNotifyEmail( cContainer, the_tabPage );
			
			// update parent nodes
			CNodeContainer parent_nc = ( CNodeContainer ) myleaf.m_node_Root.Parent.Tag;
			Form_TabNodeListview parent_form = ( Form_TabNodeListview ) parent_nc.m_Form;
			parent_form.AddNotifyEmail( cContainer, the_tabPage );

			// update target nodes
			CNodeContainer target_cn = ( CNodeContainer ) myleaf.m_node_Root.Parent.Parent.Tag;
			Form_TabNodeListview target_form = ( Form_TabNodeListview ) target_cn.m_Form;
			target_form.AddNotifyEmail( cContainer, the_tabPage );

			if( !bIsSilent )
			{
				this.SelectTab( the_tabPage );
			}

			this.btnSaveWatch.Focus();
		}

		/// <summary>
		/// Unlike the notifier methods, node placement and the list update use
		/// m_rule_data.m_RuleLeaf, and myleaf is used only when an existing leaf's text is
		/// refreshed. The node text is the rule's name when a rule with the same GUID and DLL can
		/// be found, otherwise the raw GUID.
		/// </summary>
		public void AOU_WatchRule( Form_TabFormBaseClass myform, CWatchLeaf myleaf, CarbonIntWatches.CWatchRule cContainer, bool bIsSilent )
		{
			TabPage the_tabPage = ( myform != null ? myform.GetTabPage() : null );

			// The rule leaf is marked changed before the lookup, on both the create and the update
			// path.
			m_rule_data.m_RuleLeaf.m_node_Root.ForeColor = Color.Green;

			// cycle until you find existing rules....
			int loop_index = 0;
			string strRuleGUID	= null;
			string strRuleName	= null;
			string strDesc		= null;
			string strArguments	= null;
			string strRuleDLL	= null;
			string strDLL		= cContainer.strDLL;

			string target_guid = cContainer.strRuleGUID;
			bool rule_found = false;
			// An entry matches only when both the GUID and the DLL are equal, ignoring case. For
			// example, a match at index 3 stops the loop with loop_index 4, and target_guid is
			// replaced by that entry's name.
			while( NexusDLL.CMLRuleGetRule( loop_index, out strRuleGUID, out strRuleName, out strDesc, out strArguments, out strRuleDLL ) )
			{
				loop_index++;

				// The static string.Equals is used for the DLL, which also compares cleanly when
				// strDLL or strRuleDLL is null.
				if( ( target_guid.Equals( strRuleGUID, StringComparison.CurrentCultureIgnoreCase ) ) && ( ( string.Equals( strDLL, strRuleDLL, StringComparison.CurrentCultureIgnoreCase ) ) ) )
				{
					target_guid = strRuleName;
					rule_found = true;
					break;
				}
			}

			// With no match and a non-empty DLL, the DLL is registered with CMLRuleAddDLL and the
			// scan resumes at loop_index, which reaches the entries that appear after
			// registration. If that scan also finds nothing, target_guid keeps the GUID and the
			// GUID becomes the node text.
			if( !rule_found && ( strDLL != null ) && ( !strDLL.Equals( "" ) ) )
			{	
				NexusDLL.CMLRuleAddDLL( cContainer.strDLL );

				while( NexusDLL.CMLRuleGetRule( loop_index, out strRuleGUID, out strRuleName, out strDesc, out strArguments, out strRuleDLL ) )
				{
					loop_index++;

					// strDLL is known to be non-null here, so its instance Equals can be called.
					if( ( target_guid.Equals( strRuleGUID, StringComparison.CurrentCultureIgnoreCase ) ) && ( strDLL.Equals( strRuleDLL, StringComparison.CurrentCultureIgnoreCase ) ) )
					{
						target_guid = strRuleName;
						break;
					}
				}
			}

			// define new watch
			if( ( myform == null ) || ( myform == m_rule_data.m_RuleLeaf.m_NewForm ) )
			{
				Form_TabRule newTabPane 			= new Form_TabRule( myleaf, this );

				newTabPane.InitFormFromContainer( cContainer );

				// this also adds it to the corresponding listsets...
				tabWatchTarget.Controls.Add( newTabPane.GetTabPage() );
				// The new node goes under the rule leaf, not under myleaf.
				TreeNode new_node = this.AddUpdateAssignProperLeaf( myform, m_rule_data.m_RuleLeaf );

				new_node.Text		= target_guid;
				new_node.ForeColor	= Color.Green;
				new_node.Tag		= new CNodeContainer( newTabPane, E_NODE_TYPE.NT_USR_WATCHRULE );

				if( !bIsSilent )
				{
					new_node.EnsureVisible();
				}

				// ExpandLeaves runs on the new node even in silent mode.
				this.ExpandLeaves( new_node );

				the_tabPage = newTabPane.GetTabPage();
			}
			else
			{
				UpdateLeafString( myform, myleaf, target_guid );
			}

			CNodeContainer rule_nc = ( CNodeContainer ) m_rule_data.m_RuleLeaf.m_node_Root.Tag;
			Form_TabNodeListview theform = ( Form_TabNodeListview ) rule_nc.m_Form;
			// Only the rule leaf's list receives the rule, together with the resolved name; no
			// parent lists are updated.
			theform.AddRule( cContainer, target_guid, the_tabPage );

			if (!bIsSilent)
			{
				this.SelectTab( the_tabPage );
			}

			this.btnSaveWatch.Focus();
		}

		#endregion

		#region IAddTarget

		/// <summary>
		/// Looks up the preset name for the target's GUID. On creation it also builds the
		/// per-target worksets and the filter, notifier and delivery child nodes that hang under
		/// the new target node.
		/// </summary>
		public void AOU_WatchTarget( Form_TabTarget myform, CWatchLeaf myleaf, CarbonIntWatches.COneTargetContainer cContainer, bool bIsSilent )
		{
			TabPage the_tabPage = ( myform != null ? myform.GetTabPage() : null );

			// find out, which target we are editing....
			String strPreset = "Unknown Preset";

			if( m_baseManager.m_TargetPresets != null )
			{
				int iMax = m_baseManager.m_TargetPresets.GetLength( 0 );
				int i;

				// The loop does not break, so when several presets share a GUID the last one wins.
				// Entries whose str_guid is null are skipped.
				for( i = 0 ;i < iMax ; i++ )
				{
					if( m_baseManager.m_TargetPresets[ i ].str_guid != null && cContainer.strGUID.Equals( m_baseManager.m_TargetPresets[ i ].str_guid, StringComparison.CurrentCultureIgnoreCase ) )
					{
						strPreset = m_baseManager.m_TargetPresets[ i ].str_name;
					}
				}
			}
			
			// Mark this Target and GROUP TREE Updated
			m_target_data.m_TargetLeaf.m_node_Root.ForeColor = Color.Green;

			// define new watch
			if( ( myform == null ) || ( myform == m_target_data.m_TargetLeaf.m_NewForm ) )
			{
				// The target pane gets the preset list, the preset list control, the server
				// string, the update flag and the manager, not just the leaf and this form.
				Form_TabTarget newTabPane = new Form_TabTarget( myleaf, this, this.m_baseManager.m_TargetPresets, this.tabRetrieve_tabDst_PresetList, m_strServer, m_UpdateEnabled, m_baseManager );
				
				newTabPane.InitFormFromContainer( cContainer );

				// this also adds it to the corresponding listsets...
				tabWatchTarget.Controls.Add( newTabPane.GetTabPage() );	

				// tab vector structures used for each FORM instance
				CDeliveryWorkSet delivery_data	= new CDeliveryWorkSet();
				// All three slots are filled before the array is stored in the node's container
				// and passed to AddNotifierNodes.
				CNotifyWorkset[] notify_data	= new CNotifyWorkset[3];
				CFiltersWorkset  filter_data	= new CFiltersWorkset();

				notify_data[ 0 ]	= new CNotifyWorkset();
				notify_data[ 1 ]	= new CNotifyWorkset();
				notify_data[ 2 ]	= new CNotifyWorkset();

				TreeNode new_node	= this.AddUpdateAssignProperLeaf( myform, m_target_data.m_TargetLeaf );
				new_node.Text		= strPreset;
				new_node.ForeColor	= Color.Green;
				// A target node uses CTargetNodeContainer, which holds the pane together with the
				// three worksets that the child-node builders below fill.
				new_node.Tag		= new CTargetNodeContainer( newTabPane, delivery_data, notify_data, filter_data );

				if( !bIsSilent )
				{
					new_node.EnsureVisible();
				}
					
				// Filter, notifier and delivery nodes are added in this order under the new target
				// node, and the node is then expanded.
				this.AddFilterNodes( new_node, cContainer, filter_data );
				this.AddNotifierNodes( new_node, cContainer, notify_data );
				this.AddDeliveryNodes( new_node, cContainer, delivery_data );

				this.ExpandLeaves( new_node );

				the_tabPage = newTabPane.GetTabPage();
			}
			else
			{
				UpdateLeafString( myform, myleaf, strPreset );
			}

			// The target summary is updated only on the target leaf's list, with the preset name
			// as its display text.
			CNodeContainer nc				= ( CNodeContainer )m_target_data.m_TargetLeaf.m_node_Root.Tag;
			Form_TabNodeListview target_Form= ( Form_TabNodeListview )nc.m_Form;
			target_Form.UpdateTarget( strPreset, cContainer, the_tabPage );

			if( !bIsSilent )
			{
				this.SelectTab( the_tabPage );
			}

			this.btnSaveWatch.Focus();
		}

		#endregion

		#region IAddDeliveryFolder, IAddDeliveryLegacyFTP, IAddDeliveryServer

		/// <summary>
		/// Deliveries use two levels, the leaf root and its parent. These nodes are colored and
		/// updated, and strTargetFolder is the node text.
		/// </summary>
		public void AOU_DeliveryFolder( Form_TabFormBaseClass myform, CWatchLeaf myleaf, CarbonIntWatches.CFileDelivery mDelivery, bool bIsSilent )
		{
			TabPage the_tabPage = ( myform != null ? myform.GetTabPage() : null );

			// define new watch
			if( ( myform == null ) || ( myform == myleaf.m_NewForm ) )
			{
				Form_TabDeliverFile newTabPane = new Form_TabDeliverFile( myleaf, this );
				
				newTabPane.InitFormFromContainer( mDelivery );
				
				// this also adds it to the corresponding listsets...
				tabWatchTarget.Controls.Add( newTabPane.GetTabPage() );	
				
				TreeNode new_node	= this.AddUpdateAssignProperLeaf( myform, myleaf );
				new_node.Text		= mDelivery.strTargetFolder;
				new_node.ForeColor	= Color.Green;
				new_node.Tag		= new CNodeContainer( newTabPane, E_NODE_TYPE.NT_LIST_DELIVERYS );

				myleaf.m_node_Root.ForeColor = Color.Green;
				myleaf.m_node_Root.Parent.ForeColor = Color.Green;

				if( !bIsSilent )
				{
					new_node.EnsureVisible();
				}

				the_tabPage = newTabPane.GetTabPage();
			}
			else
			{
				UpdateLeafString( myform, myleaf, mDelivery.strTargetFolder );
			}

			// The leaf list and then the parent list receive the delivery through AddFileDelivery.
			CNodeContainer container		= ( CNodeContainer )myleaf.m_node_Root.Tag;
			Form_TabNodeListview the_child_form = ( Form_TabNodeListview )container.m_Form;
			the_child_form.AddFileDelivery( mDelivery, the_tabPage );

			CNodeContainer container_parent		= ( CNodeContainer )myleaf.m_node_Root.Parent.Tag;
			Form_TabNodeListview the_parent_form = ( Form_TabNodeListview )container_parent.m_Form;
			the_parent_form.AddFileDelivery( mDelivery, the_tabPage );

			if( !bIsSilent )
			{
				this.SelectTab( the_tabPage );
			}

			this.btnSaveWatch.Focus();
		}

		/// <summary>
		/// Same two-level flow as AOU_DeliveryFolder, with strFTPServer as the node text and
		/// AddLegacyFTPDelivery on both lists.
		/// </summary>
		public void AOU_DeliveryLegacyFTP( Form_TabFormBaseClass myform, CWatchLeaf myleaf, CarbonIntWatches.CLegacyFTPDelivery mDelivery, bool bIsSilent )
		{
			TabPage the_tabPage = ( myform != null ? myform.GetTabPage() : null );

			// define new watch
			if( ( myform == null ) || ( myform == myleaf.m_NewForm ) )
			{
				Form_TabDeliverFTP newTabPane = new Form_TabDeliverFTP( myleaf, this );

				newTabPane.InitFormFromContainer( mDelivery );
				
				// this also adds it to the corresponding listsets...
				tabWatchTarget.Controls.Add( newTabPane.GetTabPage() );	
				
				TreeNode new_node	= this.AddUpdateAssignProperLeaf( myform, myleaf );
				new_node.Text		= mDelivery.strFTPServer;
				new_node.ForeColor	= Color.Green;
				new_node.Tag		= new CNodeContainer( newTabPane, E_NODE_TYPE.NT_LIST_DELIVERYS );

				myleaf.m_node_Root.ForeColor = Color.Green;
				myleaf.m_node_Root.Parent.ForeColor = Color.Green;

				if( !bIsSilent )
				{
					new_node.EnsureVisible();
				}

				the_tabPage = newTabPane.GetTabPage();
			}
			else
			{
				UpdateLeafString( myform, myleaf, mDelivery.strFTPServer );
			}

			CNodeContainer container		= ( CNodeContainer )myleaf.m_node_Root.Tag;
			Form_TabNodeListview theform	= ( Form_TabNodeListview )container.m_Form;
			theform.AddLegacyFTPDelivery( mDelivery, the_tabPage );

			CNodeContainer container_parent	= ( CNodeContainer )myleaf.m_node_Root.Parent.Tag;
			Form_TabNodeListview the_parent_form = ( Form_TabNodeListview )container_parent.m_Form;
			the_parent_form.AddLegacyFTPDelivery( mDelivery, the_tabPage );

			if( !bIsSilent )
			{
				SelectTab( the_tabPage );
			}

			this.btnSaveWatch.Focus();
		}

		/// <summary>
		/// The delivery's server is found by GUID in the list that GetServers returns, and that
		/// entry is passed to the new pane together with m_ServerControlPage_Delivery.
		/// </summary>
		public void AOU_DeliveryServer( Form_TabFormBaseClass myform, CWatchLeaf myleaf, CarbonIntWatches.CServerDelivery mDelivery, bool bIsSilent, ServerSubPageCtrl m_ServerControlPage_Delivery )
		{
			TabPage the_tabPage = ( myform != null ? myform.GetTabPage() : null );

			CarbonServerConnect.SERVER_CLASS_ENTRY[] srv_dst = CarbonServerConnect.GetServers( CarbonManager.m_CarbonAdminAppSettings.GetAdminBaseReg() );

			// The index defaults to 0, so an unmatched GUID selects the first server. If srv_dst
			// is empty, srv_dst[0] in the create branch throws IndexOutOfRangeException.
			int	iOutSelDest	= 0;
			int	ints;

			// The first GUID match, ignoring case, stops the search.
			for( ints = 0; ints < srv_dst.Length; ints++ )
			{
				if( srv_dst[ ints ].stServerConnect.strServerGUID.Equals( mDelivery.cServerConnect.strServerGUID, StringComparison.CurrentCultureIgnoreCase ) )
				{
					iOutSelDest = ints;
					break;
				}
			}

			// define new watch
			if( ( myform == null ) || ( myform == myleaf.m_NewForm ) )
			{
				Form_TabDeliverServer newTabPane = new Form_TabDeliverServer( myleaf, this, srv_dst[ iOutSelDest ], m_ServerControlPage_Delivery );

				newTabPane.InitFormFromContainer( mDelivery );
				
				// this also adds it to the corresponding listsets...
				tabWatchTarget.Controls.Add( newTabPane.GetTabPage() );	

				TreeNode new_node	= this.AddUpdateAssignProperLeaf( myform, myleaf );
				// The node text joins the first connection value and the current folder's asset ID
				// with " / ". For example, "A" and "B" give "A / B". aConnectionValues needs at
				// least one entry, and the update branch builds the same string.
				new_node.Text		= mDelivery.cServerConnect.aConnectionValues[ 0 ].strValue + " / " + mDelivery.cServerConnect.aiCurrentFolder.stAssetID;
				new_node.ForeColor	= Color.Green;
				new_node.Tag		= new CNodeContainer( newTabPane, E_NODE_TYPE.NT_LIST_DELIVERYS );

				myleaf.m_node_Root.ForeColor = Color.Green;
				myleaf.m_node_Root.Parent.ForeColor = Color.Green;

				if( !bIsSilent )
				{
					new_node.EnsureVisible();
				}

				the_tabPage = newTabPane.GetTabPage();
			}
			else
			{
				UpdateLeafString( myform, myleaf, mDelivery.cServerConnect.aConnectionValues[ 0 ].strValue + " / " + mDelivery.cServerConnect.aiCurrentFolder.stAssetID );
			}

			// As with the other deliveries, the leaf list and the parent list both receive the
			// delivery.
			CNodeContainer container		= ( CNodeContainer )myleaf.m_node_Root.Tag;
			Form_TabNodeListview theform	= ( Form_TabNodeListview )container.m_Form;
			theform.AddServerDelivery( mDelivery, the_tabPage );

			CNodeContainer container_parent	= ( CNodeContainer )myleaf.m_node_Root.Parent.Tag;
			Form_TabNodeListview parent_form = ( Form_TabNodeListview )container_parent.m_Form;
			parent_form.AddServerDelivery( mDelivery, the_tabPage );

			if( !bIsSilent )
			{
				this.SelectTab( the_tabPage );
			}

			this.btnSaveWatch.Focus();
		}

		#endregion

		#region IAddFilter

		/// <summary>
		/// eptype selects the list: PT_AUDIOFILTER uses m_AFilterPresets, and any other value uses
		/// m_VFilterPresets. That same list and eptype also go to a newly built Form_TabFilters.
		/// </summary>
		public void AOU_WatchFilters( Form_TabFormBaseClass myform, CWatchLeaf myleaf, CarbonIntWatches.CSingleFilter cContainer, CarbonIntPresets.E_PRESET_TYPE eptype, bool bIsSilent )
		{
			TabPage the_tabPage = ( myform != null ? myform.GetTabPage() : null );
			CarbonIntPresets.PRESET_DESCRIPTOR[] filter_list;
			
			if( eptype == CarbonIntPresets.E_PRESET_TYPE.PT_AUDIOFILTER )
				filter_list = m_baseManager.m_AFilterPresets;
			else
				filter_list = m_baseManager.m_VFilterPresets;

			// find out, which filter we are editing....

			// What is this filter's preset name?
			String strPreset = "Unknown Preset";

			if( filter_list != null )
			{
				int iMax = filter_list.GetLength( 0 );
				int i;

				// As in the target lookup, the last match wins, entries with a null GUID are
				// skipped, and the text stays "Unknown Preset" when nothing matches.
				for( i = 0 ; i < iMax ; i++ )
				{
					if( filter_list[ i ].str_guid != null && cContainer.strGUID.Equals( filter_list[ i ].str_guid , StringComparison.CurrentCultureIgnoreCase ) )
					{
						strPreset = filter_list[ i ].str_name;
					}
				}
			}

			// define new watch
			if( ( myform == null ) || ( myform == myleaf.m_NewForm ) )
			{
				Form_TabFilters newTabPane		= new Form_TabFilters( myleaf, this, filter_list, this.tabRetrieve_tabDst_PresetList, m_strServer, m_UpdateEnabled, eptype, m_baseManager );

				newTabPane.InitFormFromContainer( cContainer );

				// this also adds it to the corresponding listsets...
				tabWatchTarget.Controls.Add( newTabPane.GetTabPage() );	
					
				TreeNode new_node	= this.AddUpdateAssignProperLeaf( myform, myleaf );
				new_node.Text		= strPreset;
				new_node.ForeColor	= Color.Green;
				new_node.Tag		= new CNodeContainer( newTabPane, E_NODE_TYPE.NT_LIST_FILTERS );

				myleaf.m_node_Root.ForeColor = Color.Green;
				myleaf.m_node_Root.Parent.ForeColor = Color.Green;

				if( !bIsSilent )
				{
					new_node.EnsureVisible();
				}

				the_tabPage = newTabPane.GetTabPage();
			}
			else
			{
				UpdateLeafString( myform, myleaf, strPreset );
			}

			CNodeContainer container		= ( CNodeContainer ) myleaf.m_node_Root.Tag;
			Form_TabNodeListview theform	= ( Form_TabNodeListview ) container.m_Form;
			// The leaf list and the parent list both receive the filter together with its preset
			// name.
			theform.UpdateFilter( cContainer, strPreset, the_tabPage );

			CNodeContainer container_parent		= ( CNodeContainer ) myleaf.m_node_Root.Parent.Tag;
			Form_TabNodeListview theform_parent = ( Form_TabNodeListview ) container_parent.m_Form;
			theform_parent.UpdateFilter( cContainer, strPreset, the_tabPage );

			if( !bIsSilent )
			{
				this.SelectTab( the_tabPage );
			}

			this.btnSaveWatch.Focus();
		}

		#endregion

		#region STUFF

		/// <summary>
		/// A right click sets SelectedNode to the node under the pointer, so whatever reads the
		/// selection afterwards sees that node. Other buttons are left to the tree's default
		/// handling.
		/// </summary>
		private void treeWatchDlg_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			// right click, mouse event
			if( e.Button == MouseButtons.Right )
			{
				// select the node the user is pointing at purposefully
				this.treeWatchDlg.SelectedNode = e.Node;
			}
		}

		/// <summary>
		/// The dialog opens at the path already in the text box when there is one. Only OK writes
		/// the chosen file back; cancel keeps the old text.
		/// </summary>
		private void btnSelectLeadingClip_Click(object sender, System.EventArgs e)
		{
			if( this.WatchFolder_LeadingClip.Text != null && this.WatchFolder_LeadingClip.Text.Length != 0 )
			{
				this.dlgOpenFileLeadingClip.FileName = this.WatchFolder_LeadingClip.Text;
			}

			DialogResult The_Result	= this.dlgOpenFileLeadingClip.ShowDialog();

			if( The_Result == DialogResult.OK )
			{
				this.WatchFolder_LeadingClip.Text = this.dlgOpenFileLeadingClip.FileName;
			}
		}

		/// <summary>
		/// Same as the leading clip handler, using the trailing clip text box and dialog.
		/// </summary>
		private void btnSelectTrailingClip_Click(object sender, System.EventArgs e)
		{
			if( this.WatchFolder_TrailingClip.Text != null && this.WatchFolder_TrailingClip.Text.Length != 0 )
			{
				this.dlgOpenFileTrailingClip.FileName = this.WatchFolder_TrailingClip.Text;
			}

			DialogResult The_Result	= this.dlgOpenFileTrailingClip.ShowDialog();

			if( The_Result == DialogResult.OK )
			{
				this.WatchFolder_TrailingClip.Text = this.dlgOpenFileTrailingClip.FileName;
			}
		}

		private void richTextBox1_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void tabRetrieve_tabSrc_FilePanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		/// <summary>
		/// The append option can only be changed while watching subfolders is checked. Disabling it
		/// leaves its checked state as it is.
		/// </summary>
		private void WatchFolder_WatchSubChk_CheckedChanged(object sender, System.EventArgs e)
		{
			if( this.WatchFolder_WatchSubChk.Checked )
			{
				this.WatchFolder_AppendSubCheck.Enabled = true;
			}
			else
			{
				this.WatchFolder_AppendSubCheck.Enabled = false;
			}
		}

		/// <summary>
		/// The maximum segment count can only be edited while the grid is enabled.
		/// </summary>
		private void WatchFolder_EnableGrid_CheckedChanged(object sender, System.EventArgs e)
		{			
			if( this.WatchFolder_EnableGrid.Checked )
			{
				this.WatchFolder_MaxGridSegments.Enabled = true;
			}
			else
			{
				this.WatchFolder_MaxGridSegments.Enabled = false;
			}
		}

		/// <summary>
		/// Unlike the other toggles, turning DeleteSource off also unchecks DeleteLinkedFile, so
		/// the linked-file option cannot stay on while source deletion is off.
		/// </summary>
		private void WatchFolder_DeleteSource_CheckedChanged(object sender, System.EventArgs e)
		{
			if( this.WatchFolder_DeleteSource.Checked )
			{
				this.WatchFolder_DeleteLinkedFile.Enabled = true;
			}
			else
			{
				this.WatchFolder_DeleteLinkedFile.Enabled = false;
				this.WatchFolder_DeleteLinkedFile.Checked = false;
			}
		}

		private void editPresetToolStripMenuItem_Click(object sender, EventArgs e)
		{

		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only on an explicit dispose (disposing true),
			// while base.Dispose runs on every call.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
	}
}

/*
 * Holds a root tree node, two further nodes and an optional form; the three nodes are created up
 * front, and the form starts out null.
 */
namespace cs_wfapp 
{
	public class CWatchLeaf 
	{
		public System.Windows.Forms.TreeNode m_node_Root=new System.Windows.Forms.TreeNode();
		public System.Windows.Forms.TreeNode m_node_New=new System.Windows.Forms.TreeNode();
		public System.Windows.Forms.TreeNode m_node_Add=new System.Windows.Forms.TreeNode();
		public Form_TabFormBaseClass m_NewForm=null;
	};
};

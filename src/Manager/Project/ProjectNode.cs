/*
 * A project-tree node that stores a node-type value and a file path. A new node defaults to an
 * empty path, and the parameterless constructor also sets the type to ProjectRoot.
 */
using System.Windows.Forms;
using IVR_Editor.Comm;

namespace IVR_Editor.Manager.Project
{
	/// <summary>
	/// ProjectNode에 대한 요약 설명입니다.
	/// </summary>
	public class ProjectNode : TreeNode
	{
		private ProjectNodeType m_eNodeType;
		private string m_sFilePath = "";

		public ProjectNodeType NodeType
		{
			get { return this.m_eNodeType; }
			set { this.m_eNodeType = value; }
		}

		public string FilePath
		{
			get { return this.m_sFilePath; }
			set { this.m_sFilePath = value; }
		}

		public ProjectNode()
		{
			this.m_eNodeType = ProjectNodeType.ProjectRoot;
		}

		/// <summary>
		/// Passes the label and image indexes to TreeNode, and stores the node type given.
		/// </summary>
		public ProjectNode(string sName, int nImageIndex, int nSelectedImageIndex, ProjectNodeType eNodeType) 
							: base(sName, nImageIndex, nSelectedImageIndex)
		{
			this.m_eNodeType = eNodeType;
		}
	}
}

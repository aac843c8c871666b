/*
 * Defines the diagram that jumps to another diagram chosen by id rather than by a drawn link. The
 * target id is kept in its own field. GenerateXml looks the target up through the DiagramManager
 * and writes its full name as the next attribute of a goto element, and LoadXml reads that
 * attribute back into the id. Validation adds a check that the target exists to the usual link
 * checks, and failures are collected in the manager's ErrorList.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Diagnostics;
using System.Collections;

using NetronLight;
using IVR_Editor.Comm;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// 지정한 다른 Diagram으로 이동하는 Goto Diagram.
	/// 이동 대상은 NextDiagramID와 별도로 가지므로 연결선으로 그려지지 않는다.
	/// </summary>
	public class GotoDiagram : BaseDiagram, XmlEditable
	{
		// 이동 대상 Diagram ID
		private int m_nTargetDiagramId		= -1;

		public GotoDiagram(GraphControl s, int nWidth, int nHeight, DiagramManager oDiagarmManager) : base(s, nWidth, nHeight, oDiagarmManager)
		{
			m_sDiagramName	= DiagramType.Goto.ToString();
			m_enDiagramType = DiagramType.Goto;
		}

		/// <summary>
		/// 이동 대상 Diagram ID
		/// </summary>
		public int TargetDiagramId
		{
			// The id is -1 until a target is set or loaded, and GenerateXml and IsValidate look it
			// up through the DiagramManager on each call.
			get
			{
				return m_nTargetDiagramId;
			}
			set
			{
				m_nTargetDiagramId = value;
			}
		}

		#region [XmlEditable member function]

		public void GenerateXml(XmlDocument oXmlDoc, bool bIsVaidationCheck)
		{
			// Link is called before IsValidate, which reads the previous-diagram id and the link
			// counts.
			Link();

			if(bIsVaidationCheck == true)
			{
				// When validation fails nothing is appended, so this form is missing from the
				// document.
				if(IsValidate() == false)
					return;
			}

			XmlNode		oFormXmlNode		= null;
			XmlElement	oGotoXmlElement		= null;
			XmlAttribute oXmlAttribute		= null;

			oFormXmlNode		= oXmlDoc.CreateElement("form");
			oFormXmlNode.InnerText= "";
			oXmlDoc.DocumentElement.AppendChild(oFormXmlNode);
			oXmlAttribute		= oXmlDoc.CreateAttribute("id");
			oXmlAttribute.Value = FullName;
			oFormXmlNode.Attributes.Append(oXmlAttribute);

			oXmlAttribute		= oXmlDoc.CreateAttribute("scope");
			oXmlAttribute.Value = "dialog";
			oFormXmlNode.Attributes.Append(oXmlAttribute);

			oXmlAttribute		= oXmlDoc.CreateAttribute("type");
			// Goto is written as 7, its position in DiagramType.
			oXmlAttribute.Value = ((int)this.m_enDiagramType).ToString();
			oFormXmlNode.Attributes.Append(oXmlAttribute);

			oXmlAttribute		= oXmlDoc.CreateAttribute("location");
			oXmlAttribute.Value = base.Location.X.ToString() + "," + base.Location.Y.ToString();
			oFormXmlNode.Attributes.Append(oXmlAttribute);

			oXmlAttribute		= oXmlDoc.CreateAttribute("display");
			oXmlAttribute.Value = m_sDisplayName;
			oFormXmlNode.Attributes.Append(oXmlAttribute);

			oGotoXmlElement		= oXmlDoc.CreateElement("goto");
			oGotoXmlElement.InnerText= "";
			oFormXmlNode.AppendChild(oGotoXmlElement);

			// Without validation, an unknown target is still written, with DIAGRAM_NOT_DEFINED in
			// place of a full name.
			string sFullName		= Constant.DIAGRAM_NOT_DEFINED;
			BaseDiagram oDiagram	= m_oDiagramManager.GetDiagram(m_nTargetDiagramId);
			if(oDiagram != null)
			{
				sFullName			= oDiagram.FullName;
			}

			oXmlAttribute		= oXmlDoc.CreateAttribute("next");
			// The target is referenced as # followed by its full name.
			oXmlAttribute.Value	= "#" + sFullName;
			oGotoXmlElement.Attributes.Append(oXmlAttribute);
		}

		public void LoadXml(XmlNode oFormXmlNode)
		{
			try
			{
				// Goto_5 gives the name Goto and the id 5, and an id with no underscore throws
				// IndexOutOfRangeException.
				string[] sIdParts	= oFormXmlNode.Attributes["id"].Value.Split('_');
				m_sDiagramName		= sIdParts[0];
				m_nDiagramId		= Int32.Parse(sIdParts[1]);

				string[] sLocationParts	= oFormXmlNode.Attributes["location"].Value.Split(',');
				base.Location			= new Point(Convert.ToInt16(sLocationParts[0]), Convert.ToInt16(sLocationParts[1]));

				if(oFormXmlNode.Attributes["display"] != null)
				{
					m_sDisplayName	= oFormXmlNode.Attributes["display"].Value;
				}

				XmlNode	oXmlNode;
				// Every child named goto sets the target, so with several goto children the last
				// one wins, and with none the target keeps its previous value.
				for(int count = 0; count < oFormXmlNode.ChildNodes.Count; count ++)
				{
					oXmlNode	= oFormXmlNode.ChildNodes[count];
					if(oXmlNode.Name == "goto")
					{
						// A goto element with no next attribute makes this access throw, and the
						// exception is logged and rethrown below.
						m_nTargetDiagramId = BaseDiagram.GetIdFromFullName(oXmlNode.Attributes["next"].Value);
					}
				}
			}
			catch(Exception oException)
			{
				Debug.WriteLine(oException.StackTrace);
				throw oException;
			}
		}

		public bool IsValidate()
		{
			// Errors are gathered first so every failed check, including a missing target, is
			// reported in one pass.
			ArrayList errorList = new ArrayList();
			string sErr = "";
			if(this.m_nPrevDiagramId == -1)
			{
				sErr = "The previous diagram does not exist";
				errorList.Add(new BuildError(this.DisplayName, this.m_nDiagramId, sErr));
			}
			if(this.m_nPrevLinkCount > 1)
			{
				sErr = "The diagram can have only one top link";
				errorList.Add(new BuildError(this.DisplayName, this.m_nDiagramId, sErr));
			}
			if(this.m_nNextLinkCount > 0)
			{
				sErr = "The goto diagram can not have next link or diagram";
				errorList.Add(new BuildError(this.DisplayName, this.m_nDiagramId, sErr));
			}
			// The target is resolved through the manager, so an id the manager no longer resolves
			// fails here even if it was valid when chosen.
			if(m_oDiagramManager.GetDiagram(m_nTargetDiagramId) == null)
			{
				sErr = "The goto target diagram does not exist";
				errorList.Add(new BuildError(this.DisplayName, this.m_nDiagramId, sErr));
			}

			if(errorList.Count > 0)
			{
				for(int count = 0; count < errorList.Count; count ++)
				{
					m_oDiagramManager.ErrorList.Add(errorList[count]);
				}
				return false;
			}
			return true;
		}

		#endregion

		public override void Paint(Graphics g)
		{
			base.Paint(g);
			g.DrawImage(DiagramImage.GOTO_IMAGE, this.rectangle);

			if (hovered || base.IsSelected)
			{
				// The connector icon is drawn at the top middle, 2 pixels left of centre, only
				// while the shape is hovered or selected.
				g.DrawImage(DiagramImage.CONNECTOR_IMAGE, this.rectangle.Left + this.rectangle.Width / 2-2, this.rectangle.Top);
			}
			g.DrawString(this.DisplayName, this.font, Brushes.Black, this.rectangle.Left+1, this.rectangle.Bottom + 4);
		}
	}
}

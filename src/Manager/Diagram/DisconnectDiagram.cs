/*
 * Defines the diagram that ends a call. It writes itself into the VXML document as a form holding
 * an empty disconnect element, and it reads its id, location and display name back from such a
 * form. GenerateXml calls Link and, when asked, IsValidate, whose errors go to the
 * DiagramManager's ErrorList. A diagram that fails validation writes nothing.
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
	/// 호를 끊는 Disconnect Diagram
	/// </summary>
	public class DisconnectDiagram : BaseDiagram, XmlEditable
	{
		public DisconnectDiagram(GraphControl s, int nWidth, int nHeight, DiagramManager oDiagarmManager) : base(s, nWidth, nHeight, oDiagarmManager)
		{
			m_sDiagramName	= DiagramType.Disconnect.ToString();
			m_enDiagramType = DiagramType.Disconnect;
		}

		#region [XmlEditable member function]

		public void GenerateXml(XmlDocument oXmlDoc, bool bIsVaidationCheck)
		{
			// Link is called before IsValidate, which reads the previous-diagram id and the link
			// counts.
			Link();

			if(bIsVaidationCheck == true)
			{
				// An invalid diagram returns here without appending a form, so the document lacks
				// it and the reasons are left in the manager's ErrorList.
				if(IsValidate() == false)
					return;
			}

			XmlNode		oFormXmlNode	= null;
			XmlAttribute oXmlAttribute	= null;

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
			// The enum value is stored as a number, so Disconnect is written as 8.
			oXmlAttribute.Value = ((int)this.m_enDiagramType).ToString();
			oFormXmlNode.Attributes.Append(oXmlAttribute);

			oXmlAttribute		= oXmlDoc.CreateAttribute("location");
			oXmlAttribute.Value = base.Location.X.ToString() + "," + base.Location.Y.ToString();
			oFormXmlNode.Attributes.Append(oXmlAttribute);

			oXmlAttribute		= oXmlDoc.CreateAttribute("display");
			oXmlAttribute.Value = m_sDisplayName;
			oFormXmlNode.Attributes.Append(oXmlAttribute);

			oFormXmlNode.AppendChild(oXmlDoc.CreateElement("disconnect"));
		}

		public void LoadXml(XmlNode oFormXmlNode)
		{
			try
			{
				// The id is a name and a number joined by an underscore: Disconnect_3 gives the
				// name Disconnect and the id 3, and an id with no underscore throws
				// IndexOutOfRangeException.
				string[] sIdParts	= oFormXmlNode.Attributes["id"].Value.Split('_');
				m_sDiagramName		= sIdParts[0];
				m_nDiagramId		= Int32.Parse(sIdParts[1]);

				string[] sLocationParts	= oFormXmlNode.Attributes["location"].Value.Split(',');
				// Coordinates are parsed as Int16, so "120,80" becomes (120, 80) and a value
				// outside -32768..32767 throws.
				base.Location			= new Point(Convert.ToInt16(sLocationParts[0]), Convert.ToInt16(sLocationParts[1]));

				// display is optional, and without it the current display name is kept.
				if(oFormXmlNode.Attributes["display"] != null)
				{
					m_sDisplayName	= oFormXmlNode.Attributes["display"].Value;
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
			// Errors are gathered first so every failed check is reported together: no previous
			// diagram plus one next link adds two BuildErrors before the method returns false.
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
				sErr = "The disconnect diagram can not have next link or diagram";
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
			g.DrawImage(DiagramImage.DISCONNECT_IMAGE, this.rectangle);

			if (hovered || base.IsSelected)
			{
				// The connector icon sits at the top middle of the shape, 2 pixels left of centre,
				// and is drawn only while the shape is hovered or selected.
				g.DrawImage(DiagramImage.CONNECTOR_IMAGE, this.rectangle.Left + this.rectangle.Width / 2-2, this.rectangle.Top);
			}
			g.DrawString(this.DisplayName, this.font, Brushes.Black, this.rectangle.Left+1, this.rectangle.Bottom + 4);
		}
	}
}

/*
 * Start node of the call-flow diagram: it writes itself as a "form" XML element, reads that
 * element back, checks its own link rules and draws its icon. GenerateXml calls Link, then
 * optionally IsValidate, which records failures in the DiagramManager's ErrorList and causes the
 * element to be skipped instead of throwing. LoadXml reverses the attributes GenerateXml writes:
 * id, location, display and nextlink, plus the "next" target of the link child. The ids in
 * m_oNextDiagramList and m_nNextDiagramId are the state that both directions share.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Diagnostics;
using System.Collections;
using System.Text;

using NetronLight;
using IVR_Editor.Comm;

namespace IVR_Editor.Manager.Diagram
{

	/*
	 * IVR 시작 Diagram의 Class 
	 */
	public class StartDiagram : BaseDiagram, XmlEditable
	{
		/// <summary>
		/// The enum name gives the diagram name "Start", which becomes the prefix of the id in the
		/// XML.
		/// </summary>
		public StartDiagram(GraphControl s, int nWidth, int nHeight, DiagramManager oDiagarmManager) : base(s, nWidth, nHeight, oDiagarmManager)
		{
			m_sDiagramName	= DiagramType.Start.ToString();
			m_enDiagramType = DiagramType.Start;
		}
		#region [XmlEditable member function]

		/// <summary>
		/// If validation is requested and fails, nothing is appended and no exception is raised;
		/// the caller finds the reasons in ErrorList.
		/// </summary>
		public void GenerateXml(XmlDocument oXmlDoc, bool bIsVaidationCheck)
		{
			try
			{
				// Link runs before the validation check and before any field is written out.
				Link();

				if(bIsVaidationCheck == true)  
				{
					if(IsValidate() == false) 
						return;
				}

				XmlNode		oFormXmlNode	= null;
				XmlElement	oLinkXmlElement	= null;
				XmlAttribute oXmlAttribute	= null;

				oFormXmlNode		= oXmlDoc.CreateElement("form");
				oFormXmlNode.InnerText= "";
				// Requires oXmlDoc to already have a root element.
				oXmlDoc.DocumentElement.AppendChild(oFormXmlNode);
				oXmlAttribute		= oXmlDoc.CreateAttribute("id");
				oXmlAttribute.Value = FullName;
				oFormXmlNode.Attributes.Append(oXmlAttribute);

				oXmlAttribute		= oXmlDoc.CreateAttribute("scope");
				oXmlAttribute.Value = "dialog";
				oFormXmlNode.Attributes.Append(oXmlAttribute);

				oXmlAttribute		= oXmlDoc.CreateAttribute("type");
				// Stores the enum's integer value, not its name.
				oXmlAttribute.Value = ((int)this.m_enDiagramType).ToString();
				oFormXmlNode.Attributes.Append(oXmlAttribute);

				oXmlAttribute		= oXmlDoc.CreateAttribute("location");
				// Written as "X,Y", for example "120,45", which LoadXml splits on the comma.
				oXmlAttribute.Value = base.Location.X.ToString() + "," + base.Location.Y.ToString();
				oFormXmlNode.Attributes.Append(oXmlAttribute);

				oXmlAttribute		= oXmlDoc.CreateAttribute("display");
				oXmlAttribute.Value = m_sDisplayName;
				oFormXmlNode.Attributes.Append(oXmlAttribute);

				oXmlAttribute		= oXmlDoc.CreateAttribute("nextlink");
				StringBuilder sList	= new StringBuilder();

				// Ids are joined with "|", so 3 and 7 give "3|7"; an empty list gives an empty
				// string, which LoadXml skips.
				for(int count = 0; count < m_oNextDiagramList.Count; count ++)
				{
					if(count != 0)
					{
						sList.Append("|");
					}
					sList.Append(((int)m_oNextDiagramList[count]).ToString());
				}
				oXmlAttribute.Value = sList.ToString();
				oFormXmlNode.Attributes.Append(oXmlAttribute);


				oLinkXmlElement		= oXmlDoc.CreateElement("link");
				oLinkXmlElement.InnerText= "";
				oFormXmlNode.AppendChild(oLinkXmlElement);
                
				string sFullName		= "";
				// When no diagram matches m_nNextDiagramId, the link still gets written with
				// DIAGRAM_NOT_DEFINED as its target.
				BaseDiagram oDiagram = m_oDiagramManager.GetDiagram(m_nNextDiagramId) ;
				if(oDiagram != null)
				{
					sFullName   = oDiagram.FullName;
				}
				else
				{
					sFullName   = Constant.DIAGRAM_NOT_DEFINED;
				}

				oXmlAttribute			= oXmlDoc.CreateAttribute("next");
				oXmlAttribute.Value	= "#" + sFullName;
				oLinkXmlElement.Attributes.Append(oXmlAttribute);

			}
			catch(Exception oException)
			{
				throw oException;
			}

		}

		/// <summary>
		/// The id and location attributes are required; if either is missing or malformed, the
		/// exception's stack trace is written to debug output and the exception is rethrown.
		/// </summary>
		public void LoadXml(XmlNode oFormXmlNode)
		{
			try
			{
				XmlAttribute oXmlAttribute;
        
				oXmlAttribute		= oFormXmlNode.Attributes["id"];
				string sFullName	= oXmlAttribute.Value;
				// "Start_1" yields the name "Start" and id 1; any parts after the second are
				// ignored.
				string[] sIdParts	= sFullName.Split('_');

				m_sDiagramName		 = sIdParts[0];
				m_nDiagramId		 = Int32.Parse(sIdParts[1]);

				oXmlAttribute			= oFormXmlNode.Attributes["location"];
				string sLocation		= oXmlAttribute.Value;
				string[] sLocationParts	= sLocation.Split(',');
				// Convert.ToInt16 limits each coordinate to -32768..32767, and values outside that
				// range throw.
				base.Location			= new Point(Convert.ToInt16(sLocationParts[0]), Convert.ToInt16(sLocationParts[1]));


				if(oFormXmlNode.Attributes["display"] != null)
				{
					m_sDisplayName	= oFormXmlNode.Attributes["display"].Value;
				}

				if(oFormXmlNode.Attributes["nextlink"] != null)
				{
					string sNextLink  = oFormXmlNode.Attributes["nextlink"].Value;
					if(sNextLink.Length > 0)
					{
						string[] sNextLinkList = sNextLink.Split('|');
						for(int count = 0; count < sNextLinkList.Length; count ++)
						{
							// Ids are appended to whatever the list already holds; it is not
							// cleared first.
							m_oNextDiagramList.Add(Int32.Parse(sNextLinkList[count]));
						}
					}
				}

				XmlNode	oXmlNode;
				// If there are several link children, the last one sets m_nNextDiagramId.
				for(int count = 0; count < oFormXmlNode.ChildNodes.Count; count ++)
				{
					oXmlNode	= oFormXmlNode.ChildNodes[count];
					if(oXmlNode.Name == "link")
					{
						m_nNextDiagramId = BaseDiagram.GetIdFromFullName(oXmlNode.Attributes["next"].Value);
					}
				}
			}
			catch(Exception oException)
			{
				Debug.WriteLine(oException.StackTrace);
				throw oException;
			}
		}

		/// <summary>
		/// Collects every broken rule instead of stopping at the first: no incoming link, a next
		/// diagram id other than -1, and at most one outgoing link. All failures go to ErrorList,
		/// and any failure returns false.
		/// </summary>
		public bool IsValidate()
		{
			ArrayList errorList = new ArrayList();
            string sErr = "";
			if(this.m_nPrevLinkCount > 0)
			{
				sErr = "The start diagram can not have previous link or diagram";
				errorList.Add(new BuildError(this.DisplayName, this.m_nDiagramId, sErr ));
			}

			if(this.m_nNextDiagramId == -1)
			{
				sErr = "The next diagram does not exist";
				errorList.Add(new BuildError(this.DisplayName, this.m_nDiagramId, sErr));
			}
			if(this.m_nNextLinkCount > 1)
			{
				sErr = "The diagram can have only one next link";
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
			g.DrawImage(DiagramImage.START_IMAGE, this.rectangle);

			// hovered ==> mouseover 
			if (hovered || base.IsSelected)
			{
				// The connector sits at the horizontal centre, shifted 2 px left, with its top 6
				// px above the bottom edge.
				g.DrawImage(DiagramImage.CONNECTOR_IMAGE, this.rectangle.Left + this.rectangle.Width / 2-2, this.rectangle.Bottom - 6);
			}
			// The name is drawn 4 px below the icon.
			g.DrawString(this.DisplayName, this.font, Brushes.Black, this.rectangle.Left+1, this.rectangle.Bottom + 4);
		}
	}
}

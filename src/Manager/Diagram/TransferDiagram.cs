/*
 * Represents a call-transfer node of the flow diagram and converts it to and from XML. GenerateXml
 * calls Link, optionally runs IsValidate, and then appends a form element to the document root
 * with a nested transfer element. That element's dest comes from either the static string or the
 * variable name in the API parameter. LoadXml reads the same attributes back and decides static or
 * dynamic from the dest text. IsValidate copies its findings into the diagram manager's shared
 * ErrorList, and Paint draws the node image, a connector when hovered or selected, and the name
 * below it.
 */
using System;
using System.Collections;
using System.Xml;
using NetronLight;
using IVR_Editor.Comm;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// Summary description for TransferDiagram.
	/// </summary>
	public class TransferDiagram : BaseDiagram, XmlEditable
	{
		/// <summary>
		/// Selects whether GenerateXml writes StaticDestination or Param.Variable's name as the
		/// dest attribute; LoadXml sets it from the dest text.
		/// </summary>
		public enum DestinationType
		{
			Static  = 0,
			Dynamic = 1
		};


		public string StaticDestination
		{
			get {  return m_sStaticDest; }
			set {  m_sStaticDest = value; }
		}

		public APIParam Param 
		{
			get { return m_oAPIParam; }
			set { m_oAPIParam = value; }
		}

		public DestinationType DestType
		{
			get { return m_enDestType; }
			set { m_enDestType = value; }
		}


		/// <summary>
		/// Created in the constructor; GenerateXml, LoadXml and IsValidate read its members without
		/// a null check, so assigning null through Param makes the dynamic paths throw.
		/// </summary>
		private APIParam m_oAPIParam = null;
		private DestinationType m_enDestType = DestinationType.Static;
		private string m_sStaticDest = "";

		public TransferDiagram(GraphControl s, int nWidth, int nHeight, DiagramManager oDiagarmManager) : base(s, nWidth, nHeight, oDiagarmManager)
		{
			m_sDiagramName = DiagramType.Transfer.ToString();
			m_enDiagramType = DiagramType.Transfer;

			m_oAPIParam = new APIParam();
		}

		//
		// method name : GenerateXML
		// description : generate form node of transfer diagram
		// return value : none
		//
		public void GenerateXml(XmlDocument oXmlDoc, bool bIsVaidationCheck)
		{
			try
			{
				// Link runs before the optional validation; if validation fails, nothing is added
				// to the document and the errors stay in the manager's ErrorList.
				Link();

				if( bIsVaidationCheck )
				{
					if( !IsValidate() ) 
						return;
				}

				XmlNode _formNode = null;
				XmlElement _transNode = null;
				XmlAttribute _attr = null;

				//" Form Tag Geneate..."
				_formNode = oXmlDoc.CreateElement("form");
				_formNode.InnerText = "";
				oXmlDoc.DocumentElement.AppendChild(_formNode);

				//" attribute ID  "
				_attr = oXmlDoc.CreateAttribute("id");
				// LoadXml splits this id on '_' into name and number, so a round trip needs
				// FullName in that form.
				_attr.Value = FullName;
				_formNode.Attributes.Append(_attr);

				//" attribute scope"
				_attr = oXmlDoc.CreateAttribute("scope");
				_attr.Value = "dialog";
				_formNode.Attributes.Append(_attr);			

				//" attribute type(=Main, Menu, ...)"
				_attr = oXmlDoc.CreateAttribute("type");
				_attr.Value = ((int)m_enDiagramType).ToString();
				_formNode.Attributes.Append(_attr);
			

				//" attribute Location(x, y) "
				//" Value = [m_pLocation.x + m_pLocation.y]"
				_attr = oXmlDoc.CreateAttribute("location");
				// A location of (120, 45) is written as "120,45"; LoadXml parses each part with
				// Int16.Parse, so coordinates outside -32768..32767 fail on reload.
				_attr.Value = Location.X.ToString()
					+ "," 
					+ Location.Y.ToString();
				_formNode.Attributes.Append(_attr);

				//" attribute Diplay(=Menu, Goodbye, ...)"
				//" Value = [m_sDisplayName]"
				_attr = oXmlDoc.CreateAttribute("display");
				_attr.Value = m_sDisplayName;
				_formNode.Attributes.Append(_attr);

				//"attributes nextLink"
				_attr = oXmlDoc.CreateAttribute("nextlink");
				System.Text.StringBuilder nextLink = new System.Text.StringBuilder();
				// Ids are joined with '|', e.g. [3, 7, 9] gives "3|7|9", and an empty list gives
				// an empty value that LoadXml skips; each element is cast to int, so the list must
				// hold boxed ints.
				for( int i=0; i< m_oNextDiagramList.Count; i++ )
				{
					if( i!= 0 )  nextLink.Append( "|" );
					nextLink.Append( ((int)m_oNextDiagramList[i]).ToString() );
				}
				_attr.Value = nextLink.ToString();
				_formNode.Attributes.Append( _attr );

				//"Child Tag Generate..."
				_transNode = oXmlDoc.CreateElement( "transfer" );
				_transNode.InnerText = "";
				_formNode.AppendChild( _transNode );

				//"name attributes for Transfer"
				_attr = oXmlDoc.CreateAttribute( "name" );
				_attr.Value = "service";
				_transNode.Attributes.Append( _attr );

				//"bridge attributes for Transfer"
				_attr = oXmlDoc.CreateAttribute( "bridge" );
				_attr.Value = "true";
				_transNode.Attributes.Append( _attr );

				//"dest attributes for Transfer"
				_attr = oXmlDoc.CreateAttribute( "dest" );
				// In dynamic mode with no variable set, the attribute is appended without a value
				// being assigned.
				if( m_enDestType == DestinationType.Static )
				{
					_attr.Value = m_sStaticDest;
				}
				else if( m_oAPIParam.Variable != null )
				{
					_attr.Value = m_oAPIParam.Variable.Name;
				}
				_transNode.Attributes.Append( _attr );
			}
			catch( Exception ex )
			{
				throw ex;
			}
			
		}


		//
		// method name : LoadXML
		// description : implementation of XmlEditable
		// parameter   : oFormNode
		// return value  : none;
		//
		public void LoadXml( XmlNode oFormXmlNode )
		{
			try
			{
				// read name and diagram id from form node
				XmlAttribute oAttr = oFormXmlNode.Attributes["id"];
				// "Transfer_12" gives name "Transfer" and id 12; a value without '_' throws on
				// split[1], and parts after the second are ignored.
				String[] split = oAttr.Value.Split( new Char[] { '_' } );
				m_sDiagramName = split[0];
				m_nDiagramId   = Int32.Parse(split[1]);

				// read location from form node
				oAttr = oFormXmlNode.Attributes["location"];
				split = oAttr.Value.Split( new Char[] { ',' } );
				// Parsed as 16-bit values and then widened, matching the range limit noted in
				// GenerateXml.
				Location = new System.Drawing.Point( (Int32)Int16.Parse( split[0] ), (Int32)Int16.Parse( split[1] ) );

				// read display attribute
				if( oFormXmlNode.Attributes["display"] != null )
				{
					m_sDisplayName = oFormXmlNode.Attributes["display"].Value;
				}

				// read nextLink attribute
				if( oFormXmlNode.Attributes["nextlink"] != null )
				{
					string nextLink = oFormXmlNode.Attributes["nextlink"].Value;
					if( nextLink.Length > 0 )
					{
						split = nextLink.Split( new Char[] {'|'} );
						
						for( int i=0; i< split.Length; i++ )
						{
							// Entries are appended to the existing list, which is not cleared
							// first, so loading into a used instance adds to what is already
							// there.
							m_oNextDiagramList.Add( Int32.Parse( split[i] ) );
						}
					}
				}

				// sub element
				XmlNode oAPINode = null;
				// Only link and transfer children are read; when either appears more than once,
				// the last one wins.
				for( int i=0; i<oFormXmlNode.ChildNodes.Count; i++ )
				{
					oAPINode = oFormXmlNode.ChildNodes[i];

					if( oAPINode.Name == "link" )
					{
						m_nNextDiagramId = GetIdFromFullName(oAPINode.Attributes["next"].Value);
					}
					else if( oAPINode.Name == "transfer" )
					{
						string destID = oAPINode.Attributes["dest"].Value;
					
						// check this id is dynamic variable or not.
						int idx = destID.IndexOf( "minetor.arg." );
						// The marker may occur anywhere in dest, and the whole dest string is
						// handed to VariableInfo unchanged.
						if( idx< 0 ) // normal value
						{
							m_enDestType = DestinationType.Static;
							m_sStaticDest = destID;
						}
						else // system variable
						{
							m_enDestType = DestinationType.Dynamic;

							m_oAPIParam.Variable = new VariableInfo( destID );
							m_oAPIParam.Name = "Transfer";
						}
					}
				}
			}
			catch( Exception ex )
			{
				System.Diagnostics.Debug.WriteLine( ex.StackTrace );
				throw ex;
			}
		}



		//
		// method name : IsValidate
		// description : check validation when generate
		// parameter   : none
		// return value : true or false
		//
		public bool IsValidate()
		{
			// Errors are gathered locally and copied to the manager's list only when at least one
			// exists, so several problems can be reported from a single call.
			ArrayList oErrorList = new ArrayList();
			string errStr = "";

			if( m_nPrevDiagramId == -1 )
			{
				errStr = "The previous diagram does not exist";
				oErrorList.Add( new BuildError( DisplayName, m_nDiagramId, errStr ) );
			}

			if( m_nPrevLinkCount > 1 )
			{
				errStr = "The diagram can have only one top link";
				oErrorList.Add( new BuildError( DisplayName, m_nDiagramId, errStr ) );
			}

			// Any outgoing link is rejected for this node type.
			if( m_nNextLinkCount > 0 )
			{
				errStr = "The transfer diagram can not have next link or diagram";
				oErrorList.Add( new BuildError( DisplayName, m_nDiagramId, errStr ) );
			}

			if( m_enDestType == DestinationType.Static )
			{
				if( m_sStaticDest.Length == 0 )
				{
					errStr = "The transfer destination value is not specified";
					oErrorList.Add( new BuildError( DisplayName, m_nDiagramId, errStr ) );
				}
			}
			else
			{
				if( m_oAPIParam.Variable == null )
				{
					errStr = "The transfer destination parameter is not specified";
					oErrorList.Add( new BuildError( DisplayName, m_nDiagramId, errStr ) );
				}
				else
				{
					// A dynamic destination must also name a variable that the manager can
					// resolve.
					if( m_oDiagramManager.GetVariableFromName( m_oAPIParam.Variable.Name ) == null )
					{
						errStr = "The input buffer diagram user specify does not exist";
						oErrorList.Add( new BuildError( DisplayName, m_nDiagramId, errStr ) );
					}
				}
			}

			if( oErrorList.Count > 0 )
			{
				for( int i=0; i<oErrorList.Count; i++ )
				{
					m_oDiagramManager.ErrorList.Add( oErrorList[i] );
				}
				return false;
			}

			return true;
		}

	

		//
		// method name : Paint
		// description : override of BaseDiagram
		// parameter   : g
		// return value  : none;
		//
		public override void Paint( System.Drawing.Graphics g )
		{
			base.Paint(g);

			g.DrawImage( DiagramImage.TRANSFER_IMAGE, rectangle );

			if( hovered || this.IsSelected )
			{
				// The connector is centred on the top edge, e.g. Left 100 and Width 40 give nx 120
				// and a draw at x 118.
				int nx = rectangle.Left + (rectangle.Width / 2);
				g.DrawImage( DiagramImage.CONNECTOR_IMAGE, nx - 2, rectangle.Top );
			}

			// The label sits 1 pixel right of the left edge and 4 pixels below the node.
			g.DrawString( DisplayName, font, System.Drawing.Brushes.Black, rectangle.Left + 1, rectangle.Bottom + 4 );
		}
	}
}

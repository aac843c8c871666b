/*
 * Represents one Radius step in a call-flow diagram, which is written to and read back from
 * VoiceXML-like form markup and also drawn on the design surface. All state lives in the APIInfo
 * model plus base-class fields such as the diagram id, the location, the display name and the
 * next-diagram list. GenerateXml first runs Link, then optionally IsValidate, and then emits
 * either a General form (properties, an object with params, and an if/elseif chain of result
 * branches) or an Audio form (a prompt holding audio and params, plus one link). LoadXml reverses
 * this: the name of the form's first child picks the loader, which parses the same attributes and
 * child nodes back into the model.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Xml;

using IVR_Editor.Comm;

using NetronLight;

namespace IVR_Editor.Manager.Diagram
{
  /// <summary>
  /// Diagram node whose behaviour depends on m_oAPIInfo.APIType, where General and Audio produce
  /// different XML shapes. IsValidate also checks result branches only for General.
  /// </summary>
  public class RadiusDiagram : BaseDiagram, XmlEditable
  {
    public const string RADIUS_VENDOR_ADDPAC_TEXT             = "VNDR_ADDPAC";
    public const string RADIUS_VENDOR_CISCO_TEXT              = "VNDR_CISCO";
    public const string RADIUS_VENDOR_QUINTUM_TEXT            = "VNDR_QUINTUM";

    public const string RADIUS_TYPE_PREPAID_TEXT              = "TYPE_PREPAID";
    public const string RADIUS_TYPE_POSTPAID_TEXT             = "TYPE_POSTPAID";

    //Radius 정보의 수집을 수행한다.
    public const string RADIUS_API_PRE_AUTHENTICATION_TEXT    = "RADIUS::PREAUTHENTICATION";
    //Radius 이용가능한 사용자인지 체크한다.
    public const string RADIUS_API_AUTHENTICATION_TEXT        = "RADIUS::AUTHENTICATION";
    //Radius 이용가능한 잔액인지 체크한다.
    public const string RADIUS_API_AUTHORIZATION_TEXT         = "RADIUS::AUTHORIZATION";
    //Radius Balance 음성서비스
    public const string RADIUS_API_PLAY_BALANCE_TEXT          = "RadiusPlayer::playBalance";
    //Radius Remaining Time 음성서비스
    public const string RADIUS_API_PLAY_REMAININGTIME_TEXT    = "RadiusPlayer::playRemainingTime";

    //Diagram prototype data model
    protected APIInfo m_oAPIInfo = null;
    /// <summary>
    /// Written in lowercase as the bargein attribute of the audio prompt. It starts false, and no
    /// method in this class changes it.
    /// </summary>
    protected bool m_bIsBargeIn = false;

    //Construct ...
    public RadiusDiagram(GraphControl s, int nWidth, int nHeight, DiagramManager oDiagarmManager)
      : base(s, nWidth, nHeight, oDiagarmManager)
    {
      // LoadXml later overwrites the name with the part of the form id before the first '_'.
      m_sDiagramName = DiagramType.Radius.ToString();
      m_enDiagramType = DiagramType.Radius;
      // Each instance owns its own APIInfo. The loaders only append to its lists and never clear
      // them, so loading into the same diagram twice duplicates params, results and events.
      m_oAPIInfo = new APIInfo();
      m_oAPIInfo.Group = APIGroup.Radius;
    }

    /// <summary>
    /// Returns the live model rather than a copy, so callers (including LoadGeneralRadiusXml)
    /// change this diagram's lists through it.
    /// </summary>
    public APIInfo APIInfo
    {
      get { return m_oAPIInfo; }
    }

    /// <summary>
    /// After the base link step, drops every result-event target id from m_oNextDiagramList so
    /// nextlink lists only plain successors. Result-branch targets are emitted separately inside
    /// the filled node.
    /// </summary>
    protected override void Link()
    {
      base.Link();
      // ArrayList.Remove deletes only the first boxed int equal to the id and does nothing when it
      // is absent. An id listed twice loses one copy per matching event.
      for (int i = 0; i < m_oAPIInfo.ResultEventList.Count; ++i)
        m_oNextDiagramList.Remove(((APIResultEvent)m_oAPIInfo.ResultEventList[i]).ResultDiagramId);
    }


    //Xml handle methods ..
    public void GenerateXml(XmlDocument oXmlDoc, bool bIsVaidationCheck)
    {
      // Any failure is written to the debug output and rethrown to the caller, so a half-built
      // form may remain in the document.
      try
      {
        // Link must run before generation so that the nextlink attribute reflects the current
        // connections.
        Link();
        // When validation is requested and fails, the errors are already in the manager's
        // ErrorList and nothing is appended to the document. When validation is not requested,
        // output is produced even for incomplete diagrams.
        if (bIsVaidationCheck)
          if (IsValidate() == false)
            return;

        // An APIType other than General or Audio produces no output at all.
        if (m_oAPIInfo.APIType == APITypes.General)
          GenGeneralRadiusXml(oXmlDoc);
        else if (m_oAPIInfo.APIType == APITypes.Audio)
          GenAudioRadiusXml(oXmlDoc);
      }
      catch (Exception e)
      {
        Debug.WriteLine(e.StackTrace);
        throw e;
      }
    }

    //API is General's Case 
    public void GenGeneralRadiusXml(XmlDocument oXmlDoc)
    {
      // Requires oXmlDoc to already have a root element. Each call appends one more form as its
      // last child.
      XmlNode     oXmlNodeForm        = null;
      XmlElement  oXmlElemProperty    = null;
      XmlElement  oXmlElemObject      = null;
      XmlElement  oXmlElemParam       = null;
      XmlAttribute oXmlAttr           = null;

      // The form is attached to the root first and filled afterwards; child order here becomes
      // document order, which LoadXml depends on.
      oXmlNodeForm = oXmlDoc.CreateElement("form");
      oXmlNodeForm.InnerText = "";
      oXmlDoc.DocumentElement.AppendChild(oXmlNodeForm);

      oXmlAttr = oXmlDoc.CreateAttribute("id");
      oXmlAttr.Value = this.FullName;
      oXmlNodeForm.Attributes.Append(oXmlAttr);

      oXmlAttr = oXmlDoc.CreateAttribute("scope");
      oXmlAttr.Value = "dialog";
      oXmlNodeForm.Attributes.Append(oXmlAttr);

      oXmlAttr = oXmlDoc.CreateAttribute("type");
      // The enum is stored as its integer value rather than its name.
      oXmlAttr.Value = ((int)m_enDiagramType).ToString();
      oXmlNodeForm.Attributes.Append(oXmlAttr);

      oXmlAttr = oXmlDoc.CreateAttribute("location");
      // For example, a location of (120, 45) becomes "120,45". The loaders read each part back
      // with Convert.ToInt16, so coordinates must stay within -32768..32767 to reload.
      oXmlAttr.Value = this.Location.X.ToString() + "," + this.Location.Y.ToString();
      oXmlNodeForm.Attributes.Append(oXmlAttr);

      oXmlAttr = oXmlDoc.CreateAttribute("display");
      oXmlAttr.Value = m_sDisplayName;
      oXmlNodeForm.Attributes.Append(oXmlAttr);

      oXmlAttr = oXmlDoc.CreateAttribute("nextlink");
      StringBuilder sbNextDiagram = new StringBuilder();
      // Joins the ids with '|', so [3, 7, 12] becomes "3|7|12" and an empty list gives "", which
      // the loaders skip. The (int) cast requires the list to hold boxed ints.
      for (int i = 0; i < m_oNextDiagramList.Count; i++)
      {
        if (i != 0)
          sbNextDiagram.Append("|");

        sbNextDiagram.Append(((int)m_oNextDiagramList[i]).ToString());
      }
      oXmlAttr.Value = sbNextDiagram.ToString();
      oXmlNodeForm.Attributes.Append(oXmlAttr);

      //gen property node ...
      APIResult oResult = null;
      // Each result value becomes a property carrying its name, number and numeric type. The
      // loader turns the numeric type back into VariableTypes with Enum.Parse.
      for (int i = 0; i < m_oAPIInfo.ResultValueList.Count; i++)
      {
        oResult = (APIResult)m_oAPIInfo.ResultValueList[i];

        oXmlElemProperty = oXmlDoc.CreateElement("property");

        oXmlAttr = oXmlDoc.CreateAttribute("name");
        oXmlAttr.Value = oResult.Name;
        oXmlElemProperty.Attributes.Append(oXmlAttr);

        oXmlAttr = oXmlDoc.CreateAttribute("value");
        oXmlAttr.Value = oResult.Number.ToString();
        oXmlElemProperty.Attributes.Append(oXmlAttr);

        oXmlAttr = oXmlDoc.CreateAttribute("type");
        oXmlAttr.Value = ((int)oResult.ResultType).ToString();
        oXmlElemProperty.Attributes.Append(oXmlAttr);

        oXmlNodeForm.AppendChild(oXmlElemProperty);
      }

      ////////////////////////////////////////////////////////
      //gen object node
      oXmlElemObject = oXmlDoc.CreateElement("object");
      oXmlElemObject.InnerText = "";
      oXmlNodeForm.AppendChild(oXmlElemObject);

      oXmlAttr = oXmlDoc.CreateAttribute("name");
      // The diagram ID is appended so objects from different diagrams get distinct names; for
      // example, object name "rad" with ID 5 gives "rad5".
      oXmlAttr.Value = m_oAPIInfo.ObjectName + ID.ToString();
      oXmlElemObject.Attributes.Append(oXmlAttr);

      oXmlAttr = oXmlDoc.CreateAttribute("classid");
      oXmlAttr.Value = m_oAPIInfo.Name;
      oXmlElemObject.Attributes.Append(oXmlAttr);

      oXmlAttr = oXmlDoc.CreateAttribute("display");
      oXmlAttr.Value = m_oAPIInfo.DisplayName;
      oXmlElemObject.Attributes.Append(oXmlAttr);
      //Param XML node ..
      APIParam oParam = null;
      string sValue = "";
      for (int i = 0; i < m_oAPIInfo.ParamList.Count; i++)
      {
        oParam = (APIParam)m_oAPIInfo.ParamList[i];
        // An optional param with no variable is left out entirely. A required param with no
        // variable is still written, with an empty expr, which IsValidate would have reported when
        // checking is on.
        if (oParam.IsOption && oParam.Variable == null)
          continue;

        oXmlElemParam = oXmlDoc.CreateElement("param");

        oXmlAttr = oXmlDoc.CreateAttribute("name");
        oXmlAttr.Value = oParam.Name;
        oXmlElemParam.Attributes.Append(oXmlAttr);

        if (oParam.Variable != null)
          sValue = oParam.Variable.Name;
        else
          sValue = string.Empty;

        oXmlAttr = oXmlDoc.CreateAttribute("expr");
        oXmlAttr.Value = sValue;
        oXmlElemParam.Attributes.Append(oXmlAttr);
        oXmlElemObject.AppendChild(oXmlElemParam);
      }


      ////////////////////////////////////////////////////////
      // gen filled node
      oXmlElemProperty = oXmlDoc.CreateElement("filled");
      oXmlElemProperty.InnerText = "";
      oXmlNodeForm.AppendChild(oXmlElemProperty);

      //Result branch ...
      APIResultEvent oResultEvent = null;
      BaseDiagram oTargetDiagram = null;
      string sResultEventDiagramName = "";
      // The first emitted branch becomes "if" and later ones "elseif". Events whose target diagram
      // no longer exists are skipped before this flag changes, so they never take the "if" slot.
      bool bIsFirstEvent = false;

      for (int i = 0; i < m_oAPIInfo.ResultEventList.Count; i++)
      {
        oResultEvent = ((APIResultEvent)m_oAPIInfo.ResultEventList[i]);
        oTargetDiagram = m_oDiagramManager.GetDiagram(oResultEvent.ResultDiagramId);
        if (oTargetDiagram == null)
          continue;

        if (!bIsFirstEvent)
        {
          oXmlElemObject = oXmlDoc.CreateElement("if");
          bIsFirstEvent = true;
        }
        else
          oXmlElemObject = oXmlDoc.CreateElement("elseif");

        oXmlElemObject.InnerText = "";
        oXmlElemProperty.AppendChild(oXmlElemObject);

        oXmlAttr = oXmlDoc.CreateAttribute("cond");
        // Builds a condition such as "<result variable> == 'OK'" from the result variable of this
        // object and ID at index 0. LoadGeneralRadiusXml recovers the event name by splitting this
        // text on '='.
        oXmlAttr.Value = VariableManager.GetResultVariableName(m_oAPIInfo.ObjectName, ID, 0) + " == '" + oResultEvent.Name + "'";
        oXmlElemObject.Attributes.Append(oXmlAttr);

        oXmlElemParam = oXmlDoc.CreateElement("goto");
        oXmlElemParam.InnerText = "";
        oXmlElemObject.AppendChild(oXmlElemParam);

        //Goto next diagram node ...
        if (oTargetDiagram != null)
          sResultEventDiagramName = oTargetDiagram.FullName;
        else
          sResultEventDiagramName = "NotDefined_-1";

        // The goto target is "#" followed by the target's full name. The loader turns it back into
        // an id with GetIdFromFullName.
        oXmlAttr = oXmlDoc.CreateAttribute("next");
        oXmlAttr.Value = "#" + sResultEventDiagramName;
        oXmlElemParam.Attributes.Append(oXmlAttr);
      }
    }

    //API is Audio's Case
    public void GenAudioRadiusXml(XmlDocument oXmlDoc)
    {
      // Unlike the general form, this form has no properties or result branches: only a prompt
      // holding one audio element, and a single link to the next diagram.
      try
      {
        XmlNode     oXmlNodeForm     = null;
        XmlElement  oXmlElemPrompt   = null;
        XmlElement  oXmlElemAudio    = null;
        XmlElement  oXmlElemParam    = null;
        XmlAttribute oXmlAttr        = null;

        oXmlNodeForm = oXmlDoc.CreateElement("form");
        oXmlNodeForm.InnerText = "";
        oXmlDoc.DocumentElement.AppendChild(oXmlNodeForm);

        oXmlAttr = oXmlDoc.CreateAttribute("id");
        oXmlAttr.Value = this.FullName;
        oXmlNodeForm.Attributes.Append(oXmlAttr);

        oXmlAttr = oXmlDoc.CreateAttribute("scope");
        oXmlAttr.Value = "dialog";
        oXmlNodeForm.Attributes.Append(oXmlAttr);

        oXmlAttr = oXmlDoc.CreateAttribute("type");
        oXmlAttr.Value = ((int)m_enDiagramType).ToString();
        oXmlNodeForm.Attributes.Append(oXmlAttr);

        oXmlAttr = oXmlDoc.CreateAttribute("location");
        oXmlAttr.Value = this.Location.X.ToString() + "," + this.Location.Y.ToString();
        oXmlNodeForm.Attributes.Append(oXmlAttr);

        oXmlAttr = oXmlDoc.CreateAttribute("display");
        oXmlAttr.Value = m_sDisplayName;
        oXmlNodeForm.Attributes.Append(oXmlAttr);

        // The nextlink attribute uses the same '|'-joined id format as the general form, and is
        // parsed the same way on load.
        oXmlAttr = oXmlDoc.CreateAttribute("nextlink");
        StringBuilder sbNextDiagram = new StringBuilder();
        for (int i = 0; i < m_oNextDiagramList.Count; i++)
        {
          if (i != 0)
            sbNextDiagram.Append("|");

          sbNextDiagram.Append(((int)m_oNextDiagramList[i]).ToString());
        }
        oXmlAttr.Value = sbNextDiagram.ToString();
        oXmlNodeForm.Attributes.Append(oXmlAttr);

        //gen prompt Node
        oXmlElemPrompt = oXmlDoc.CreateElement("prompt");
        oXmlElemPrompt.InnerText = "";
        oXmlNodeForm.AppendChild(oXmlElemPrompt);

        oXmlAttr = oXmlDoc.CreateAttribute("bargein");
        // bool.ToString gives "True" or "False", so lowering it yields "true" or "false".
        oXmlAttr.Value = m_bIsBargeIn.ToString().ToLower();
        oXmlElemPrompt.Attributes.Append(oXmlAttr);

        //gen audio Node
        oXmlElemAudio = oXmlDoc.CreateElement("audio");
        oXmlElemAudio.InnerText = "";
        oXmlElemPrompt.AppendChild(oXmlElemAudio);

        oXmlAttr = oXmlDoc.CreateAttribute("expr");
        // The API name goes into the audio expr attribute; LoadAudioRadiusXml reads it back from
        // there into APIInfo.Name.
        oXmlAttr.Value = m_oAPIInfo.Name;
        oXmlElemAudio.Attributes.Append(oXmlAttr);

        oXmlAttr = oXmlDoc.CreateAttribute("display");
        oXmlAttr.Value = m_oAPIInfo.DisplayName;
        oXmlElemAudio.Attributes.Append(oXmlAttr);

        //Param XML node ..
        APIParam oParam = null;
        string sValue = "";
        for (int i = 0; i < m_oAPIInfo.ParamList.Count; i++)
        {
          oParam = (APIParam)m_oAPIInfo.ParamList[i];
          // Same omission rule as the general form: optional params without a variable are
          // skipped.
          if (oParam.IsOption && oParam.Variable == null)
            continue;

          oXmlElemParam = oXmlDoc.CreateElement("param");

          oXmlAttr = oXmlDoc.CreateAttribute("name");
          oXmlAttr.Value = oParam.Name;
          oXmlElemParam.Attributes.Append(oXmlAttr);

          if (oParam.Variable != null)
            sValue = oParam.Variable.Name;
          else
            sValue = string.Empty;

          oXmlAttr = oXmlDoc.CreateAttribute("expr");
          oXmlAttr.Value = sValue;
          oXmlElemParam.Attributes.Append(oXmlAttr);
          oXmlElemAudio.AppendChild(oXmlElemParam);
        }


        ////////////////////////////////////////////////////////
        // gen link node
        oXmlElemPrompt = oXmlDoc.CreateElement("link");
        oXmlElemPrompt.InnerText = "";
        oXmlNodeForm.AppendChild(oXmlElemPrompt);

        //Related  diagram...
        string sNextDiagram = "";
        // Audio forms follow only m_nNextDiagramId. When that diagram is missing, the target
        // becomes "#NotDefined_-1".
        BaseDiagram oDiagram = m_oDiagramManager.GetDiagram(m_nNextDiagramId);
        if (oDiagram != null)
          sNextDiagram = oDiagram.FullName;
        else
          sNextDiagram = "NotDefined_-1";

        oXmlAttr = oXmlDoc.CreateAttribute("next");
        oXmlAttr.Value = "#" + sNextDiagram;
        oXmlElemPrompt.Attributes.Append(oXmlAttr);
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    //Load from xml file (Mothod ..**)
    public void LoadXml(XmlNode oFormXmlNode)
    {
      // GenAudioRadiusXml always writes a prompt as the first child, and general forms start with
      // a property or object element. A form with no children would throw here because FirstChild
      // is null.
      if (oFormXmlNode.FirstChild.Name.CompareTo("prompt") == 0)
      {
        m_oAPIInfo.APIType = APITypes.Audio;
        LoadAudioRadiusXml(oFormXmlNode);
      }
      else
      {
        m_oAPIInfo.APIType = APITypes.General;
        LoadGeneralRadiusXml(oFormXmlNode);
      }
    }

    //Audio Type API Node
    public void LoadAudioRadiusXml(XmlNode oFormXmlNode)
    {
      // Any parse error is written to the debug output and rethrown, and fields assigned before
      // the failure keep their new values.
      try
      {
        string[] sTempStrings;
        XmlNode oXmlNodeChild = null;
        XmlNodeList oXmlNodeListChilds = null;
        XmlAttribute oXmlNodeAttr = oFormXmlNode.Attributes["id"];
        // For example, "Radius_12" yields name "Radius" and id 12. A missing attribute or a
        // non-numeric second part throws.
        sTempStrings = oXmlNodeAttr.Value.Split('_');
        m_sDiagramName = sTempStrings[0];
        m_nDiagramId = int.Parse(sTempStrings[1]);

        oXmlNodeAttr = oFormXmlNode.Attributes["location"];
        sTempStrings = oXmlNodeAttr.Value.Split(',');
        // Convert.ToInt16 caps each coordinate at the Int16 range before it is widened to int.
        this.Location = new Point((int)Convert.ToInt16(sTempStrings[0]), (int)Convert.ToInt16(sTempStrings[1]));

        if (oFormXmlNode.Attributes["display"] != null)
          m_sDisplayName = oFormXmlNode.Attributes["display"].Value;

        // The ids are added to whatever the list already holds; for example, "3|7" appends 3 and
        // 7.
        if (oFormXmlNode.Attributes["nextlink"] != null)
        {
          string sNextLinks = oFormXmlNode.Attributes["nextlink"].Value;
          if (sNextLinks.Length > 0)
          {
            string[] nextDiagram = sNextLinks.Split('|');
            for (int i = 0; i < nextDiagram.Length; i++)
              m_oNextDiagramList.Add(int.Parse(nextDiagram[i]));
          }
        }

        // Assumes the form > prompt > audio layout that GenAudioRadiusXml writes. If the prompt
        // has no child, this throws.
        oXmlNodeChild = oFormXmlNode.FirstChild.FirstChild;
        if (oXmlNodeChild.Name.CompareTo("audio") == 0)
        {
          m_oAPIInfo.Name = oXmlNodeChild.Attributes["expr"].Value;
          m_oAPIInfo.DisplayName = oXmlNodeChild.Attributes["display"].Value;
        }

        //Loading the Input Parameter ...
        APIParam oParam = null;
        string sParamExp = string.Empty;
        // Only param children of the audio element are read, and other node names are ignored.
        oXmlNodeListChilds = oFormXmlNode.FirstChild.FirstChild.ChildNodes;
        for (int i = 0; i < oXmlNodeListChilds.Count; i++)
        {
          oXmlNodeChild = oXmlNodeListChilds[i];

          if (oXmlNodeChild.Name.CompareTo("param") == 0)
          {
            oParam = new APIParam(oXmlNodeChild.Attributes["name"].Value);

            sParamExp = oXmlNodeChild.Attributes["expr"].Value;
            // An empty expr leaves Variable null, which IsValidate later reports as an unspecified
            // parameter.
            if (sParamExp.Length > 0)
              oParam.Variable = new VariableInfo(sParamExp);

            m_oAPIInfo.ParamList.Add(oParam);
          }
        }
      }
      catch (Exception e)
      {
        Debug.WriteLine(e.StackTrace);
        throw e;
      }
    }

    //General API Node Type ( ex. Balance, Expireddate )
    public void LoadGeneralRadiusXml(XmlNode oFormXmlNode)
    {
      // Scans every child of the form in any order, so property, object and filled nodes are
      // recognised wherever they appear.
      try
      {
        XmlNode                 oXmlTempNode        = null;
        XmlNode                 oXmlNodeChild       = null;
        XmlAttribute            oXmlNodeAttr        = oFormXmlNode.Attributes["id"];
        string[]                sTempStrings        = oXmlNodeAttr.Value.Split('_');
        string[]                sTempAttrValues;
        string                  sTempValue;
        string[]                sCondTokens;

        APIInfo                 oAPI                = null;
        APIParam                oParam              = null;
        APIResultEvent          oResultEvent        = null;

        string                  sParamValue         = string.Empty;
        string                  sParamExp           = string.Empty;

        // The id attribute is parsed exactly as in the audio loader: the name comes before the
        // first '_' and the integer id follows it.
        m_sDiagramName = sTempStrings[0];
        m_nDiagramId = int.Parse(sTempStrings[1]);

        #region [=== Location Attribute ===]
        oXmlNodeAttr = oFormXmlNode.Attributes["location"];
        sTempAttrValues = oXmlNodeAttr.Value.Split(',');
        this.Location = new Point((int)Convert.ToInt16(sTempAttrValues[0]), (int)Convert.ToInt16(sTempAttrValues[1]));
        #endregion [=== Location Attribute ===]

        #region [=== Display、 nextlink Attribute ===]
        if (oFormXmlNode.Attributes["display"] != null)
          m_sDisplayName = oFormXmlNode.Attributes["display"].Value;

        if (oFormXmlNode.Attributes["nextlink"] != null)
        {
          sTempValue = oFormXmlNode.Attributes["nextlink"].Value;
          if (sTempValue.Length > 0)
          {
            string[] arNextDiagram = sTempValue.Split('|');
            for (int i = 0; i < arNextDiagram.Length; i++)
              m_oNextDiagramList.Add(int.Parse(arNextDiagram[i]));
          }
        }
        #endregion [=== Display、 nextlink Attribute ===]

        #region [=== Object、Param、Filled Node ===]
        //Object Node Parsring - API Type、 Id
        oAPI = null;
        oParam = null;
        oResultEvent = null;
        for (int i = 0; i < oFormXmlNode.ChildNodes.Count; i++)
        {
          oXmlTempNode = oFormXmlNode.ChildNodes[i];

          #region [=== Object Node ===]
          // The object's classid becomes the API name and its display becomes the API display
          // name. Its param children are appended to ParamList.
          if (oXmlTempNode.Name.CompareTo("object") == 0)
          {
            //Get object type......
            m_oAPIInfo.Name = oXmlTempNode.Attributes["classid"].Value;
            m_oAPIInfo.DisplayName = oXmlTempNode.Attributes["display"].Value;

            if (oAPI != null)
              m_oAPIInfo.DisplayName = oAPI.DisplayName;
            
            //Get param Node ...
            sParamValue = string.Empty;
            sParamExp = string.Empty;

            for (int j = 0; j < oXmlTempNode.ChildNodes.Count; ++j)
            {

              oXmlNodeChild = oXmlTempNode.ChildNodes[j];
              if (oXmlNodeChild.Name == "param")
              {
                oParam = new APIParam(oXmlNodeChild.Attributes["name"].Value);

                sParamExp = oXmlNodeChild.Attributes["expr"].Value;
                if (sParamExp.Length > 0)
                  oParam.Variable = new VariableInfo(sParamExp);

                m_oAPIInfo.ParamList.Add(oParam);
              }
            }
          }
          #endregion [=== Object Node ===]

          #region [=== Property Node： API Return Type ===]
          else if (oXmlTempNode.Name.CompareTo("property") == 0)
          {
            string sResultName  = oXmlTempNode.Attributes["name"].Value;
            // The value must be an integer, or int.Parse throws. The type attribute is optional
            // and defaults to VariableTypes.None.
            int nValue          = int.Parse(oXmlTempNode.Attributes["value"].Value);
            VariableTypes enType = VariableTypes.None;

            if (oXmlTempNode.Attributes["type"] != null)
              enType = (VariableTypes)System.Enum.Parse(typeof(VariableTypes), oXmlTempNode.Attributes["type"].Value);

            m_oAPIInfo.ResultValueList.Add(new APIResult(sResultName, nValue, false, enType));
          }
          #endregion [=== Property Node： API Return Type ===]

          #region [=== Filled Node： API Result Type Return Value、 Next Connection Info ===]
          else if (oXmlTempNode.Name.CompareTo("filled") == 0)
          {
            sParamExp = "";
            sTempAttrValues  = null;
            for (int j = 0; j < oXmlTempNode.ChildNodes.Count; ++j)
            {
              oXmlNodeChild = oXmlTempNode.ChildNodes[j];
              if (oXmlNodeChild.Name == "if" || oXmlNodeChild.Name == "elseif")
              {
                // For example, "r == 'OK'" splits into "r ", "" and " 'OK'". Trimming spaces and
                // single quotes from the last piece gives "OK", the event name.
                sCondTokens = oXmlNodeChild.Attributes["cond"].Value.Split('=');
                sParamExp = sCondTokens[sCondTokens.Length - 1].Trim(" '".ToCharArray());
                oResultEvent = new APIResultEvent(sParamExp);

                // The first child is expected to be the goto element whose next attribute names
                // the target diagram.
                oResultEvent.ResultDiagramId = BaseDiagram.GetIdFromFullName(oXmlNodeChild.FirstChild.Attributes["next"].Value);
                APIInfo.ResultEventList.Add(oResultEvent);
              }
            }
          }
          #endregion [=== Filled Node： API Result Type Return Value、 Next Connection Info ===]
        }
        #endregion [=== Object、Param、Filled Node ===]
      }
      catch (Exception e)
      {
        Debug.WriteLine(e.StackTrace);
        throw e;
      }
    }
    
    //Validation ?? ..
    public bool IsValidate()
    {
      // Collects every problem instead of stopping at the first. The errors reach the manager's
      // ErrorList only when at least one exists, and each failing call appends them again.
      ArrayList buildErrorList    = new ArrayList();
      string    errorString       = "";

      // -1 marks a missing previous or next link.
      if (m_nPrevDiagramId == -1)
      {
        errorString = "The previous diagram does not exist";
        buildErrorList.Add(new BuildError(DisplayName, m_nDiagramId, errorString));
      }

      if (m_nNextDiagramId == -1)
      {
        errorString = "The next diagram does not exist";
        buildErrorList.Add(new BuildError(DisplayName, m_nDiagramId, errorString));
      }

      // An empty API name means no Radius processing was chosen for this diagram.
      if (m_oAPIInfo.Name.Length == 0)
      {
        errorString = "Radius Processing is not selected";
        buildErrorList.Add(new BuildError(DisplayName, m_nDiagramId, errorString));
      }

      ArrayList paramList = m_oAPIInfo.ParamList;
      APIParam param = null;
      VariableInfo varInfo = null;

      // Every param, optional or not, must have a variable. A non-constant variable must also be
      // found by name in the manager, while constants are not looked up.
      for (int i = 0; i < paramList.Count; i++)
      {
        param = (APIParam)paramList[i];
        varInfo = param.Variable;
        if (varInfo == null)
        {
          errorString = "The input parameter '" + param.Name + "' is not specified";
          buildErrorList.Add(new BuildError(DisplayName, m_nDiagramId, errorString));
        }
        else if (VariableInfo.IsConstantType(varInfo.VariableType) == false)
        {//VariableType이 Constant이 아닌 경우 존재하는 variable 인지 체크한다.
          if(m_oDiagramManager.GetVariableFromName(param.Variable.Name)==null)
          {
            errorString = "The input variable ( Paramter :" + param.Name + " ) does not exist";
            buildErrorList.Add(new BuildError(DisplayName, m_nDiagramId, errorString));
          }
        }
      }

      // Result branches and bottom connections are checked only for General APIs, since Audio
      // forms have no branches.
      if (m_oAPIInfo.APIType == APITypes.General)
      {
        ArrayList resultEventList = m_oAPIInfo.ResultEventList;
        APIResultEvent eventInfo = null;

        for (int i = 0; i < resultEventList.Count; i++)
        {
          eventInfo = (APIResultEvent)resultEventList[i];
          // An unset target (-1) and a target that no longer exists each add their own error.
          if (eventInfo.ResultDiagramId == -1)
          {
            errorString = "The result branch '" + eventInfo.Name + "' is not specified";
            buildErrorList.Add(new BuildError(DisplayName, m_nDiagramId, errorString));
          }
          else if (m_oDiagramManager.GetDiagram(eventInfo.ResultDiagramId) == null)
          {
            errorString = "Unspecified result branch link exist";
            buildErrorList.Add(new BuildError(DisplayName, m_nDiagramId, errorString));
          }
          //결합되지 않은 Result Branch의 목적지가 업는경우 ...
          if (IsBranchDiagram(eventInfo.ResultDiagramId) == false)
          {
            errorString = "The result branch '" + eventInfo.Name + "' is invalid";
            buildErrorList.Add(new BuildError(DisplayName, m_nDiagramId, errorString));
          }
        }

        /*************************************************************
         * ResultEventList 에 관한 Undefine의 가능성... 
         * BottomAttach에 따른 오류처리.
         **************************************************************/
        ArrayList connectionList  = GetBottomAttachedConnectionList();
        bool bIsComplete          = true;
        int nUndefineCount        = 0;
        Connection con            = null;

        for (int i = 0; i < connectionList.Count; i++)
        {
          con = (Connection)connectionList[i];
          if (con.OneShapeBase == null || con.OtherShapeBase == null)
            bIsComplete = false;

          if (con.Text.CompareTo("") == 0)
            nUndefineCount++;
        }
        
        if(bIsComplete == false)
        {
          errorString = "The diagram have incomplete branch link";
          buildErrorList.Add(new BuildError(DisplayName, m_nDiagramId, errorString));
        }

        if(nUndefineCount > 0)
        {
          errorString = "Unspecified branch link exist";
          buildErrorList.Add(new BuildError(DisplayName, m_nDiagramId, errorString));
        }
      }

      // Errors are copied to the manager only after all checks have run, and false is returned so
      // GenerateXml emits nothing.
      if (buildErrorList.Count > 0)
      {
        for (int i = 0; i < buildErrorList.Count; i++)
          m_oDiagramManager.ErrorList.Add(buildErrorList[i]);

        return false;
      }
      
      return true;
    }

    //Diagram paint on design view ...
    public override void Paint(Graphics g)
    {
      // The base class paints first, then the Radius image is drawn inside the shape's rectangle.
      base.Paint(g);

      g.DrawImage(DiagramImage.RADIUS_IMAGE, rectangle);
      if (hovered || this.IsSelected)
      {
        // The connector markers sit at the horizontal centre of the top and bottom edges. For
        // example, Left 100 and Width 40 give a middle of 120, so the markers are drawn at x 118.
        int middlePoint = rectangle.Left + rectangle.Width / 2;
        g.DrawImage(DiagramImage.CONNECTOR_IMAGE, middlePoint - 2, rectangle.Bottom - 6);
        g.DrawImage(DiagramImage.CONNECTOR_IMAGE, middlePoint - 2, rectangle.Top);
      }

      g.DrawString(DisplayName, this.font, Brushes.Black, rectangle.Left + 1, rectangle.Bottom + 4);
      
      if (m_oAPIInfo.DisplayName.Length > 0)
      {
        g.DrawString("(" + m_oAPIInfo.DisplayName + ")", this.font, Brushes.Black, (float)(rectangle.Left + 1), (float)(rectangle.Bottom + 18));
      }
    }
  }
}

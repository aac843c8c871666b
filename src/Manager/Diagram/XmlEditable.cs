using System.Xml;

namespace IVR_Editor.Manager.Diagram
{
	/// <summary>
	/// VXML form을 생성하고 읽어 들이는 Diagram
	/// </summary>
	public interface XmlEditable
	{
		void GenerateXml(XmlDocument oXmlDoc, bool bIsVaidationCheck);
		void LoadXml(XmlNode oFormXmlNode);
	}
}

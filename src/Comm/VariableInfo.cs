/*
 * Holds a variable's name, type, owning diagram id and owner name, plus a support name, and builds
 * a display label from them. Name, type and owner id are fixed when the object is built, while
 * owner name and support name can be changed later. ToString returns the display label, and Copy
 * makes a new instance carrying all five values.
 */
using IVR_Editor.Comm;

namespace IVR_Editor.Comm
{
    public class VariableInfo
    {
        public VariableTypes VariableType
        {
            get
            {
                return m_enVarType;
            }
        }

        public int OwnerDiagramId
        {
            get
            {
                return m_nOwnerDiagramId;
            }
        }

        public string Name
        {
            get
            {
                return m_sName;
            }
        }

        public string OwnerDiagramName
        {
            get
            {
                return m_sOwnerDiagramName;
            }
            set
            {
                m_sOwnerDiagramName = value;
            }
        }

        public string SupportName
        {
            get
            {
                return m_sSupportName;
            }
            set
            {
                m_sSupportName = value;
            }
        }

        public string DisplayName
        {
            // An Input variable shows its owner name plus "(Input)", so owner "Main" gives
            // "Main(Input)". Language and None show the support name alone. Any other type shows
            // the owner name with the support name in brackets, as in "Main(Count)".
            get
            {
                if (m_enVarType == VariableTypes.Input )
                {
                    return m_sOwnerDiagramName + "(Input)";
                }
                else if(IsConstantType(m_enVarType))
                {
                    return m_sSupportName;
                }
                else
                {
                    return m_sOwnerDiagramName + "(" + m_sSupportName + ")";
                }
            }
        }

        #region Member Variable

        private VariableTypes m_enVarType = VariableTypes.None;

        /// <summary>
        /// With the name-only constructor this stays -1 and the type stays None. Such an instance
        /// counts as constant and so displays only its support name.
        /// </summary>
        private int m_nOwnerDiagramId = -1;

        private string m_sName = string.Empty;

        private string m_sOwnerDiagramName = string.Empty;

        private string m_sSupportName = string.Empty;

        #endregion

        public VariableInfo(string sName)
        {
            m_sName = sName;
        }

        public VariableInfo(string sName, VariableTypes enVarType, int nOwnerId, string sOwnerName)
        {
            m_sName = sName;
            m_enVarType = enVarType;
            m_nOwnerDiagramId = nOwnerId;
            m_sOwnerDiagramName = sOwnerName;
        }

        /// <summary>
        /// Language and None count as constant; every other type returns false.
        /// </summary>
        public static bool IsConstantType(VariableTypes enVarType)
        {
            switch (enVarType)
            {
                case VariableTypes.Language:
                    return true;
                case VariableTypes.None:
                    return true;
                default:
                    return false;
            }
        }

        public override string ToString()
        {
            // Returns the label, not Name.
            return this.DisplayName;
        }

        public VariableInfo Copy()
        {
            VariableInfo objVariableInfo = new VariableInfo(m_sName, m_enVarType, m_nOwnerDiagramId, m_sOwnerDiagramName);
            // No constructor takes the support name, so it is set here; without this line the copy
            // would have an empty support name.
            objVariableInfo.SupportName = SupportName;
            return objVariableInfo;
        }
    }
}

using System.Collections.Generic;
using System.IO;

namespace iLogic.RuleStorage
{
    /// <summary>
    /// Points at a parameter that a rule uses, by the host's reference key, so the link survives a
    /// rename of the parameter. DocName names the document that owns the parameter when it is not
    /// the rule's own document (rules in assemblies).
    /// </summary>
    class ParameterReferenceKey
    {
        const int KeyContext = 0;

        public ParameterReferenceKey(Inventor.Parameter param)
        {
            byte[] key = new byte[0];
            param.GetReferenceKey(ref key, KeyContext);
            Key = key;
            DocName = string.Empty;
        }

        internal ParameterReferenceKey(byte[] key, string docName, bool isOutput)
        {
            Key = key;
            DocName = docName;
            IsOutput = isOutput;
        }

        public byte[] Key { get; private set; }

        public string DocName { get; set; }

        public bool IsOutput { get; set; }

        /// <summary>
        /// The parameter the key points at in the given document; null when it is gone.
        /// </summary>
        public Inventor.Parameter GetParameter(Inventor.Document doc)
        {
            byte[] key = Key;
            object matchType;
            return doc.ReferenceKeyManager.BindKeyToObject(ref key, KeyContext, out matchType) as Inventor.Parameter;
        }
    }

    /// <summary>
    /// The parameter keys of one rule, stored as one byte array.
    /// </summary>
    class ParameterReferenceKeyList
    {
        const byte m_dataVersion = 1;

        public ParameterReferenceKeyList()
        {
            Parameters = new List<ParameterReferenceKey>();
        }

        public ParameterReferenceKeyList(List<ParameterReferenceKey> keys)
        {
            Parameters = keys;
        }

        public List<ParameterReferenceKey> Parameters { get; private set; }

        public static byte[] EmptyByteArray()
        {
            return new ParameterReferenceKeyList().ToByteArray();
        }

        public byte[] ToByteArray()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new NoNameBinarySerializerWriter(stream);
                writer.AddByte(m_dataVersion);
                writer.AddInt(Parameters.Count);
                foreach (var key in Parameters)
                {
                    writer.AddByteArray(key.Key);
                    writer.AddString(key.DocName ?? string.Empty);
                    writer.AddBool(key.IsOutput);
                }
                return stream.ToArray();
            }
        }

        public static ParameterReferenceKeyList FromByteArray(byte[] bytes)
        {
            var list = new ParameterReferenceKeyList();
            if (bytes == null || bytes.Length == 0)
                return list;
            var reader = new NoNameBinarySerializerReader(bytes);
            reader.ReadByte();
            int count = reader.ReadInt();
            for (int i = 0; i < count; i++)
            {
                byte[] key = reader.ReadByteArray();
                string docName = reader.ReadString();
                bool isOutput = reader.ReadBool();
                list.Parameters.Add(new ParameterReferenceKey(key, docName, isOutput));
            }
            return list;
        }
    }

    /// <summary>
    /// The attribute of a rule's set that holds its parameter keys.
    /// </summary>
    class ParameterReferenceKeyListAttribute
    {
        readonly Inventor.AttributeSet m_attribSet;

        public ParameterReferenceKeyListAttribute(Inventor.AttributeSet attribSet)
        {
            m_attribSet = attribSet;
        }

        /// <summary>
        /// False when the rule has no set to hold the attribute.
        /// </summary>
        public bool GetOrCreateAttribute()
        {
            if (m_attribSet == null)
                return false;
            if (!m_attribSet.NameIsUsed[RuleAttributeNames.ruleParamsName])
                m_attribSet.Add(RuleAttributeNames.ruleParamsName, Inventor.ValueTypeEnum.kByteArrayType, ParameterReferenceKeyList.EmptyByteArray());
            return true;
        }

        /// <summary>
        /// Null when the rule has no stored keys.
        /// </summary>
        public ParameterReferenceKeyList GetKeyList()
        {
            if (m_attribSet == null || !m_attribSet.NameIsUsed[RuleAttributeNames.ruleParamsName])
                return null;
            var attrib = m_attribSet[RuleAttributeNames.ruleParamsName];
            if (attrib.ValueType != Inventor.ValueTypeEnum.kByteArrayType)
                return null;
            return ParameterReferenceKeyList.FromByteArray(attrib.Value as byte[]);
        }

        public void SaveKeyList(ParameterReferenceKeyList keyList)
        {
            if (!GetOrCreateAttribute())
                return;
            m_attribSet[RuleAttributeNames.ruleParamsName].Value = keyList.ToByteArray();
        }
    }
}

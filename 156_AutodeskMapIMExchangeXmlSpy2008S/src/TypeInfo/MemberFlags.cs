/*
 * Combinable bit flags for members, where None (zero) means no flag is set.
 */
using System;

namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.TypeInfo;
[Flags]
public enum MemberFlags
{
    None = 0,
    SpecialName = 1,
    IsAttribute = 2,
}

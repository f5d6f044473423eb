using System;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// Makes the standard rule objects of a document for code outside a rule. The core sets the
    /// creator function when it starts (StandardObjectProvider.InitializeExternalFactory).
    /// </summary>
    public static class StandardObjectFactory
    {
        public static Func<Inventor.Document, IStandardObjectProvider> _CreatorFunction;

        public static IStandardObjectProvider Create(Inventor.Document document)
        {
            if (_CreatorFunction == null)
                throw new InvalidOperationException("iLogic is not loaded.");
            return _CreatorFunction(document);
        }
    }
}

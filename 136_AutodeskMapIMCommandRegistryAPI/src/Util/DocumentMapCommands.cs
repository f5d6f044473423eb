using Autodesk.Map.IM.Forms;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.CommandRegistry.API.Util
{
    /// <summary>
    /// Class providing methods registering and unregistering document map commands at the command registry
    /// </summary>
    public abstract class DocumentMapCommands : ApplicationMapCommands
    {
        /// <summary>
        /// Gets document map command registration context
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="document"/> is empty</exception>
        protected DocumentMapCommands([NotNull] Document document) : base(document.ApplicationObject)
        {
            // The base constructor reads document.ApplicationObject first, so a null document
            // fails there with a NullReferenceException and this check does not run.
            if (document == null) throw new ArgumentNullException("document");
            this.document = document;
        }

        /// <summary>
        /// Gets document the command registrations will be associated with
        /// </summary>
        [NotNull]
        public Document Document { get { return document; } }
        private readonly Document document;

        internal override void CommandRegistry_UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            if (Registered && RegisteredGlobalNames.Contains(args.GlobalName))
            {
                // Exceptions without a document, or from this exact document instance, are
                // forwarded; a different document object with the same name is not matched.
                if (args.Document == null || ReferenceEquals(args.Document, this.Document))
                    this.UnhandledException(args);
            }
        }

        /// <summary>
        /// Registers tagged functions provided by inheriting classes
        /// </summary>
        /// <returns>Successfully registered tagged functions</returns>
        public override IList<TBCommandAttribute> RegisterMapCommands()
        {
            return RegisterMapCommands(Document);
        }

        /// <summary>
        /// Unregisters document map commands provided by the inheriting class
        /// </summary>
        public override void UnRegisterMapCommands()
        {
            // Unregistering goes by the document name, while registering goes by the document
            // object.
            CommandRegistry.Unregister(this, Document.Name);
        }
    }
}

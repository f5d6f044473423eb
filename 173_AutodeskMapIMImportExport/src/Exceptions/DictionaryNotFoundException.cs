/*
 * A table-node-not-found error that takes no arguments and always passes TB_DICTIONARY to its base
 * constructor.
 */
using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions {

    [Serializable]
    public class DictionaryNotFoundException : TableNodeNotFoundException {

        public DictionaryNotFoundException() : base("TB_DICTIONARY"){
        }
    }
}

/*
 * Marks the case and message lists as data-contract collections so they serialize like the lists
 * they extend.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VALRIVIACase {
    
    [CollectionDataContract]
    public class Cases : List<AlveVio.Case> {
    }
}

namespace VALRIVIAMessageContract {
    
    [CollectionDataContract]
    public class Messages : List<string> {
    }
}

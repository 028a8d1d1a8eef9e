/*
 * Keeps the distillation units that clients submit in one list shared for the program's lifetime.
 * It reuses the assay service's replace-by-name store and its name lookup, both taken under the
 * list's lock.
 */
using System.Collections.Generic;

namespace AlveVio {
    
    public class PSCDistillationSvc : IPSCDistillationSvc {
        
        internal static readonly DistillationUnits Submitted = new DistillationUnits();
        
        public void SubmitDistillationUnits(DistillationUnits distUnits) {
            PSCAssaySvc.Store(Submitted, distUnits);
        }
        
        public DistillationUnits GetDistillation(IEnumerable<string> distUnits) {
            return PSCAssaySvc.Find<DistillationUnits>(Submitted, distUnits);
        }
    }
}

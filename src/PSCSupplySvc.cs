/*
 * Keeps submitted supplies in one list shared for the program's lifetime and finds the supplies
 * that hold a crude or non-crude with a requested name. Unlike assays, submissions are appended
 * with no replacement by name, so resubmitting a supply adds a second copy.
 */
using System.Collections.Generic;
using System.Linq;

namespace AlveVio {
    
    public class PSCSupplySvc : IPSCSupplySvc {
        
        internal static readonly Supplies Submitted = new Supplies();
        
        /// <summary>
        /// The crudes and non-crudes of a supply.
        /// </summary>
        internal static IEnumerable<MaterialBase> Materials(Supply supply) {
            // A null Crudes or NonCrudes list counts as empty.
            return (supply.Crudes ?? new Crude[0]).Concat<MaterialBase>(supply.NonCrudes ?? new NonCrude[0]);
        }
        
        public void SubmitSupplies(Supplies supplies) {
            lock (Submitted) {
                Submitted.AddRange(supplies);
            }
        }
        
        public Supplies GetSupplies(IEnumerable<string> supplyList) {
            var found = new Supplies();
            lock (Submitted) {
                found.AddRange(Submitted.Where(s => Materials(s).Any(m => supplyList.Contains(m.Name))));
            }
            return found;
        }
    }
}

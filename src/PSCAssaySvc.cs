using System.Collections.Generic;
using System.Linq;

namespace AlveVio {
    
    public class PSCAssaySvc : IPSCAssaySvc {
        
        /// <summary>
        /// What clients submitted, shared by all clients for as long as the program runs.
        /// </summary>
        internal static readonly Assays Submitted = new Assays();
        
        /// <summary>
        /// Adds each mode to stored; one whose Name is stored already replaces the stored one.
        /// </summary>
        internal static void Store(List<Mode> stored, IEnumerable<Mode> modes) {
            lock (stored) {
                foreach (var mode in modes) {
                    stored.RemoveAll(m => m.Name == mode.Name);
                    stored.Add(mode);
                }
            }
        }
        
        internal static T Find<T>(List<Mode> stored, IEnumerable<string> names) where T : List<Mode>, new() {
            var found = new T();
            lock (stored) {
                found.AddRange(stored.Where(m => names.Contains(m.Name)));
            }
            return found;
        }
        
        public void SubmitAssays(Assays assays) {
            Store(Submitted, assays);
        }
        
        public Assays GetAssays(IEnumerable<string> modeNames) {
            return Find<Assays>(Submitted, modeNames);
        }
        
        public IEnumerable<EntityBase> GetAssayLibrary() {
            lock (Submitted) {
                return Submitted.ToList<EntityBase>();
            }
        }
        
        public string GetHelloWorld() {
            return "Hello World";
        }
    }
}

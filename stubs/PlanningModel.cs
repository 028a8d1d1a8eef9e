// Stand-in for the refinery planning model, a linear-programming host program that evaluates a
// crude and can't be had here. It does no optimisation: it gives one Result for each crude of the
// assay, each case and each period, carrying the crude's Cost.
using System.Collections.Generic;
using System.Linq;

namespace AlveVio {
    
    public static class PlanningModel {
        
        public static Results Evaluate(Mode assay, VALRIVIACase.Cases cases, Periods periods) {
            var results = new Results();
            results.AddRange(from crude in assay.Crudes ?? new Crude[0]
                             from c in cases
                             from p in periods
                             select new Result {
                                 Name = crude.Name, Case = c, Period = p,
                                 Properties = new List<CompositeDataValue> { new CompositeDataValue { Name = "Cost", Data = crude.Cost } },
                             });
            return results;
        }
    }
}

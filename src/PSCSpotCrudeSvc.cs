/*
 * Holds one client session's planning data in instance fields, which the client fills through the
 * setters or pulls from the shared services with RefreshData. Start reports "Running" through the
 * client's callback, runs EvaluateCrude on a pool thread, and then reports "Done" or "Error: "
 * with the exception message. GetStatus returns the last reported status. EvaluateCrude looks up
 * the assay named by currentAssay, hands it with the cases and periods to the planning model, and
 * stores the results and a message. UpdateAssays pushes the session's assays into the shared assay
 * store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

namespace AlveVio {
    
    /// <summary>
    /// One instance a client session; it holds that session's data.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class PSCSpotCrudeSvc : IPSCSpotCrudeSvc {
        
        Assays assays = new Assays();
        Supplies supplies = new Supplies();
        DistillationUnits distUnits = new DistillationUnits();
        VALRIVIAMessageContract.Messages messages = new VALRIVIAMessageContract.Messages();
        Periods periods = new Periods();
        VALRIVIACase.Cases cases = new VALRIVIACase.Cases();
        PropertyCalculators propertyCalculators = new PropertyCalculators();
        AssayExcelFiles assayExcelFiles = new AssayExcelFiles();
        Results results = new Results();
        /// <summary>
        /// Starts null until SetCurrentAssay; EvaluateCrude picks the first assay whose Name equals
        /// it.
        /// </summary>
        string currentAssay;
        int createMicrocutData;
        /// <summary>
        /// Only Report changes this, so GetStatus returns "Idle" until Start, Exit or Error is
        /// called.
        /// </summary>
        string status = "Idle";
        /// <summary>
        /// The channel back to the client whose session created this instance.
        /// </summary>
        readonly ICallback callback = OperationContext.Current.GetCallbackChannel<ICallback>();
        
        /// <summary>
        /// The status is stored before it is sent, so a client that has received a callback reads
        /// that status or a later one from GetStatus.
        /// </summary>
        void Report(string newStatus) {
            status = newStatus;
            callback.Send(status);
        }
        
        public void Start() {
            Report("Running");
            // Start returns once "Running" has been sent; results and status are updated after the
            // call has returned, and the client learns of completion only through the callback or
            // by polling GetStatus.
            Task.Run(() => {
                try {
                    EvaluateCrude();
                    Report("Done");
                } catch (Exception e) {
                    // Any exception from EvaluateCrude ends here, for example the
                    // ArgumentNullException from FirstOrDefault when SetAssays was given null, and
                    // the client gets only its message.
                    Report("Error: " + e.Message);
                }
            });
        }
        
        public string GetStatus() {
            return status;
        }
        
        public OutputData TestWireData(InputData testData) {
            return new OutputData { str = testData.str, num = testData.num };
        }
        
        public void EvaluateCrude() {
            // When no assay matches, results is replaced with an empty list so GetResults no
            // longer returns an earlier evaluation's results, and a message names the missing
            // assay.
            var assay = assays.FirstOrDefault(m => m.Name == currentAssay);
            if (assay == null) {
                results = new Results();
                messages.Add("No assay named " + currentAssay + " in this session.");
                return;
            }
            // For example, an assay with crudes B1 and B2, one case and two periods yields 2 × 1 ×
            // 2 = 4 results.
            results = PlanningModel.Evaluate(assay, cases, periods);
            messages.Add("Evaluated " + assay.Name + ": " + results.Count + " results.");
        }
        
        public void UpdateAssays() {
            // A fresh PSCAssaySvc works on the static store, so the session's Mode objects replace
            // any shared assays of the same Name.
            new PSCAssaySvc().SubmitAssays(assays);
        }
        
        public void Exit() {
            Report("Exited");
        }
        
        public void Error() {
            Report("Error");
        }
        
        /// <summary>
        /// Replaces the session's assays, distillation units and supplies with new lists filled
        /// from the shared stores under each store's lock, so later submissions don't change them;
        /// periods, cases and the other fields are left as they are.
        /// </summary>
        public void RefreshData() {
            assays = new Assays();
            distUnits = new DistillationUnits();
            supplies = new Supplies();
            lock (PSCAssaySvc.Submitted) {
                assays.AddRange(PSCAssaySvc.Submitted);
            }
            lock (PSCDistillationSvc.Submitted) {
                distUnits.AddRange(PSCDistillationSvc.Submitted);
            }
            lock (PSCSupplySvc.Submitted) {
                supplies.AddRange(PSCSupplySvc.Submitted);
            }
        }
        
        public IEnumerable<EntityBase> GetAssayLibrary() {
            return new PSCAssaySvc().GetAssayLibrary();
        }
        
        /// <summary>
        /// Collects the Basis of every crude in the session's assays and of every crude and
        /// non-crude in its supplies, with a null Crudes list counted as empty. Distinct keeps the
        /// first-seen order, and each unit is named by the enum's ToString. In the session test,
        /// crudes B1 and B2 plus a Mass non-crude give "Volume" then "Mass".
        /// </summary>
        public Units GetUnits() {
            var units = new Units();
            units.AddRange(assays.SelectMany(m => m.Crudes ?? new Crude[0]).Concat(supplies.SelectMany(PSCSupplySvc.Materials))
                .Select(m => m.Basis).Distinct().Select(b => new UnitOfMeasure { Name = b.ToString() }));
            return units;
        }
        
        public Assays GetAssays() { return assays; }
        
        public DistillationUnits GetDistUnits() { return distUnits; }
        
        public Supplies GetSupplies() { return supplies; }
        
        public Periods GetPeriods() { return periods; }
        
        public VALRIVIACase.Cases GetCases() { return cases; }
        
        public Results GetResults() { return results; }
        
        public PropertyCalculators GetPropertyCalculators() { return propertyCalculators; }
        
        public AssayExcelFiles GetAssayExcelFiles() { return assayExcelFiles; }
        
        public VALRIVIAMessageContract.Messages GetMessages() { return messages; }
        
        public string GetCurrentAssay() { return currentAssay; }
        
        public int GetCreateMicrocutData() { return createMicrocutData; }
        
        /// <summary>
        /// Each setter stores the given reference as it is, null included; a null assays or
        /// supplies list makes later calls that enumerate it, such as EvaluateCrude or GetUnits,
        /// throw.
        /// </summary>
        public void SetAssays(Assays _assays) { assays = _assays; }
        
        public void SetSupplies(Supplies _supplies) { supplies = _supplies; }
        
        public void SetDistUnits(DistillationUnits _distUnits) { distUnits = _distUnits; }
        
        public void SetMessages(VALRIVIAMessageContract.Messages _messages) { messages = _messages; }
        
        public void SetPeriods(Periods _periods) { periods = _periods; }
        
        public void SetCases(VALRIVIACase.Cases _cases) { cases = _cases; }
        
        public void SetPropertyCalculators(PropertyCalculators _propertyCalculators) { propertyCalculators = _propertyCalculators; }
        
        public void SetAssayExcelFiles(AssayExcelFiles _assayExcelFiles) { assayExcelFiles = _assayExcelFiles; }
        
        public void SetCurrentAssay(string _currentAssay) { currentAssay = _currentAssay; }
        
        public void SetCreateMicrocutData(int _createMicrocutData) { createMicrocutData = _createMicrocutData; }
    }
}

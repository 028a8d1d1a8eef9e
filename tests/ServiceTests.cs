/*
 * Tests the three shared-store services through real client channels to the hosts that Program
 * opens. The hosts open when the class is first used and stay open for the whole run. Endpoint
 * finds a host's endpoint by contract type, and Client builds a channel from that endpoint's
 * binding and address. The stores are static and outlive each test, so each test submits names
 * that the other tests don't put into the shared stores.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using Xunit;

namespace AlveVio.Tests {
    
    public class ServiceTests {
        
        /// <summary>
        /// The hosts that the program opens, once for the whole test run.
        /// </summary>
        static readonly List<ServiceHost> Hosts = Program.OpenHosts();
        
        internal static ServiceEndpoint Endpoint<T>() {
            // Single throws unless exactly one endpoint across all hosts has contract T.
            return Hosts.SelectMany(h => h.Description.Endpoints).Single(e => e.Contract.ContractType == typeof(T));
        }
        
        internal static T Client<T>() {
            var endpoint = Endpoint<T>();
            return new ChannelFactory<T>(endpoint.Binding, endpoint.Address).CreateChannel();
        }
        
        internal static Mode Mode(string name, params string[] crudes) {
            // Each crude's Cost is the length of its name, so "B2" costs 2, which the evaluation
            // test checks.
            return new Mode { Name = name, Crudes = crudes.Select(c => new Crude { Name = c, Cost = new DataValue { Value = c.Length } }).ToList() };
        }
        
        [Fact]
        public void AssaysAreSubmittedAndFoundByName() {
            var svc = Client<IPSCAssaySvc>();
            svc.SubmitAssays(new Assays { Mode("Brent", "B1"), Mode("Ural", "U1") });
            // This second submission replaces Brent by name, so the lookup below finds one Brent
            // holding B1 and B2 rather than three crudes.
            svc.SubmitAssays(new Assays { Mode("Brent", "B1", "B2") });
            var found = svc.GetAssays(new[] { "Brent" }).Single();
            Assert.Equal(new[] { "B1", "B2" }, found.Crudes.Select(c => c.Name));
            Assert.Empty(svc.GetAssays(new[] { "Nowhere" }));
            Assert.Equal("U1", svc.GetAssayLibrary().OfType<Mode>().Single(m => m.Name == "Ural").Crudes.Single().Name);
            Assert.Equal("Hello World", svc.GetHelloWorld());
        }
        
        [Fact]
        public void DistillationUnitsAreSubmittedAndFoundByName() {
            var svc = Client<IPSCDistillationSvc>();
            svc.SubmitDistillationUnits(new DistillationUnits { Mode("CDU1"), Mode("CDU2") });
            Assert.Equal("CDU2", svc.GetDistillation(new[] { "CDU2" }).Single().Name);
            Assert.Empty(svc.GetDistillation(new[] { "Nowhere" }));
        }
        
        [Fact]
        public void SuppliesAreFoundByCrudeOrNonCrude() {
            var svc = Client<IPSCSupplySvc>();
            svc.SubmitSupplies(new Supplies {
                new Supply { Crudes = new List<Crude> { new Crude { Name = "Forties" } } },
                new Supply { NonCrudes = new List<NonCrude> { new NonCrude { Name = "Naphtha" } } },
            });
            Assert.Equal("Forties", svc.GetSupplies(new[] { "Forties" }).Single().Crudes.Single().Name);
            Assert.Equal("Naphtha", svc.GetSupplies(new[] { "Naphtha" }).Single().NonCrudes.Single().Name);
            Assert.Empty(svc.GetSupplies(new[] { "Nowhere" }));
        }
    }
}

/*
 * Tests the session service over a duplex net.tcp channel, with Callback collecting each status
 * that the service pushes. xUnit builds a new class instance for each test, so each test has its
 * own Callback and session, and statuses from one test never reach another. Next waits up to 20
 * seconds for the next status and fails the test if none comes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Xunit;

namespace AlveVio.Tests {
    
    /// <summary>
    /// With UseSynchronizationContext false, callbacks arrive on a WCF I/O thread instead of being
    /// queued to the test thread, which is blocked in Next waiting for them.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false)]
    class Callback : ICallback {
        
        public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
        
        public void Send(string data) {
            Received.Add(data);
        }
        
        public string Next() {
            string data;
            Assert.True(Received.TryTake(out data, TimeSpan.FromSeconds(20)));
            return data;
        }
    }
    
    /// <summary>
    /// Each test runs its own session, which it aborts: closing a duplex net.tcp channel hangs under Mono.
    /// </summary>
    public class SpotCrudeTests {
        
        readonly Callback callback = new Callback();
        
        void Session(Action<IPSCSpotCrudeSvc> run) {
            var endpoint = ServiceTests.Endpoint<IPSCSpotCrudeSvc>();
            // The InstanceContext wraps this test's Callback, so the service's GetCallbackChannel
            // reaches it; each new channel opens a new session and so gets a fresh
            // PSCSpotCrudeSvc.
            var svc = new DuplexChannelFactory<IPSCSpotCrudeSvc>(new InstanceContext(callback), endpoint.Binding, endpoint.Address).CreateChannel();
            try {
                run(svc);
            } finally {
                ((ICommunicationObject)svc).Abort();
            }
        }
        
        [Fact]
        public void SetValuesAreKeptForTheSession() {
            Session(svc => {
                svc.SetPeriods(new Periods { new Period { Name = "Jan" } });
                svc.SetCurrentAssay("Brent");
                svc.SetCreateMicrocutData(3);
                svc.SetAssays(new Assays { ServiceTests.Mode("Brent", "B1", "B2") });
                svc.SetSupplies(new Supplies { new Supply { NonCrudes = new List<NonCrude> { new NonCrude { Name = "Naphtha", Basis = BasisType.Mass } } } });
                Assert.Equal("Jan", svc.GetPeriods().Single().Name);
                Assert.Equal("Brent", svc.GetCurrentAssay());
                Assert.Equal(3, svc.GetCreateMicrocutData());
                // B1 and B2 leave Basis unset, which the test expects to read as Volume, and
                // Naphtha is Mass; Distinct keeps first-seen order.
                Assert.Equal(new[] { "Volume", "Mass" }, svc.GetUnits().Select(u => u.Name));
            });
        }
        
        [Fact]
        public void StartEvaluatesTheCurrentAssayAndReportsThroughTheCallback() {
            Session(svc => {
                svc.SetAssays(new Assays { ServiceTests.Mode("Brent", "B1", "B2") });
                svc.SetCases(new VALRIVIACase.Cases { new Case { Name = "Base" } });
                svc.SetPeriods(new Periods { new Period { Name = "Jan" }, new Period { Name = "Feb" } });
                svc.SetCurrentAssay("Brent");
                svc.Start();
                // "Running" always comes first because Report sends it before the task is started.
                Assert.Equal("Running", callback.Next());
                Assert.Equal("Done", callback.Next());
                Assert.Equal("Done", svc.GetStatus());
                var results = svc.GetResults();
                // 2 crudes × 1 case × 2 periods gives 4 results, and B2's Cost is its name length,
                // 2.
                Assert.Equal(4, results.Count);
                Assert.Equal(2, results.Single(r => r.Name == "B2" && r.Period.Name == "Feb").Properties.Single().Data.Value);
                // Single holds because a new session starts with no messages and one evaluation
                // adds exactly one.
                Assert.Contains("Brent", svc.GetMessages().Single());
            });
        }
        
        [Fact]
        public void StartReportsAFailedEvaluation() {
            Session(svc => {
                // With null assays, FirstOrDefault throws inside the task, and Start turns that
                // into "Error: " followed by the message.
                svc.SetAssays(null);
                svc.Start();
                Assert.Equal("Running", callback.Next());
                Assert.StartsWith("Error: ", callback.Next());
            });
        }
        
        [Fact]
        public void EvaluatingAnAssayTheSessionLacksLeavesNoResults() {
            Session(svc => {
                svc.SetCurrentAssay("Nowhere");
                // Called directly, EvaluateCrude runs within the service call and sends no
                // callback, so its messages and results can be checked right after.
                svc.EvaluateCrude();
                Assert.Contains("Nowhere", svc.GetMessages().Single());
                Assert.Empty(svc.GetResults());
            });
        }
        
        [Fact]
        public void SessionDataIsSharedWithTheOtherServices() {
            Session(svc => {
                svc.SetAssays(new Assays { ServiceTests.Mode("Session assay", "S1") });
                // UpdateAssays writes into the static assay store, so a separate client of the
                // assay service sees the session's assay.
                svc.UpdateAssays();
                Assert.Equal("S1", ServiceTests.Client<IPSCAssaySvc>().GetAssays(new[] { "Session assay" }).Single().Crudes.Single().Name);
                ServiceTests.Client<IPSCDistillationSvc>().SubmitDistillationUnits(new DistillationUnits { ServiceTests.Mode("Session CDU") });
                // RefreshData copies the shared stores into the session and picks up the unit that
                // another client has just submitted.
                svc.RefreshData();
                Assert.Contains("Session CDU", svc.GetDistUnits().Select(m => m.Name));
                Assert.Contains("Session assay", svc.GetAssayLibrary().Select(e => e.Name));
            });
        }
        
        [Fact]
        public void TestWireDataEchoesItsInput() {
            Session(svc => {
                var output = svc.TestWireData(new InputData { str = "wire", num = 7 });
                Assert.Equal("wire", output.str);
                Assert.Equal(7, output.num);
            });
        }
        
        [Fact]
        public void ExitAndErrorSetTheStatusAndReportIt() {
            Session(svc => {
                // A new session starts "Idle"; Exit and Error each push their status at once, with
                // no Start needed.
                Assert.Equal("Idle", svc.GetStatus());
                svc.Exit();
                Assert.Equal("Exited", callback.Next());
                svc.Error();
                Assert.Equal("Error", callback.Next());
                Assert.Equal("Error", svc.GetStatus());
            });
        }
    }
}

/*
 * Hosts the four services in one process: three over basic HTTP on port 8732, and the
 * session-based spot crude service over net.tcp on port 8731 with security off. Main opens all
 * hosts, waits for Enter and then closes them. The tests call OpenHosts directly to reach the same
 * endpoints.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace AlveVio {
    
    public static class Program {
        
        /// <summary>
        /// Opens a host for each service, prints its address and returns the hosts.
        /// </summary>
        public static List<ServiceHost> OpenHosts() {
            return new List<ServiceHost> {
                Open(typeof(PSCAssaySvc), typeof(IPSCAssaySvc), new BasicHttpBinding(), "http://localhost:8732/AlveVio/Assay"),
                Open(typeof(PSCDistillationSvc), typeof(IPSCDistillationSvc), new BasicHttpBinding(), "http://localhost:8732/AlveVio/Distillation"),
                Open(typeof(PSCSupplySvc), typeof(IPSCSupplySvc), new BasicHttpBinding(), "http://localhost:8732/AlveVio/Supply"),
                Open(typeof(PSCSpotCrudeSvc), typeof(IPSCSpotCrudeSvc), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:8731/AlveVio/SpotCrude"),
            };
        }
        
        /// <summary>
        /// Each host gets exactly one endpoint, and its address is printed only after Open has
        /// returned without throwing.
        /// </summary>
        static ServiceHost Open(Type service, Type contract, Binding binding, string address) {
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(contract, binding, address);
            host.Open();
            Console.WriteLine(address);
            return host;
        }
        
        public static void Main() {
            var hosts = OpenHosts();
            Console.WriteLine("Press Enter to stop.");
            Console.ReadLine();
            foreach (var host in hosts) {
                host.Close();
            }
        }
    }
}

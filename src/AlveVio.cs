/*
 * Declares the WCF data contracts for assay, crude, distillation, supply and result data, and four
 * service contracts that send them. Every entity derives from EntityBase, which holds the name,
 * description and references. PropertiedEntityBase adds a property list, and MaterialBase adds
 * cost, basis, group and a liquid flag that Crude and NonCrude share. Named collection types
 * derive from List<T>. EntityBase lists its concrete subtypes as known types, so that members
 * typed as EntityBase can carry derived instances. The spot-crude contract runs in a session and
 * can call back to the client. Warning 1591 (missing XML documentation) is turned off for these
 * public types and turned back on at the end.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace AlveVio {
    
    /// <summary>
    /// Names an assay together with the workbook and worksheet it is read from, plus an Enabled
    /// switch. None of its members is IsRequired, so a message that leaves one out deserializes it
    /// as null or false.
    /// </summary>
    [DataContract]
    public class AssayExcelFile {
        
        [DataMember]
        public string AssayName { get; set; }
        
        [DataMember]
        public string Description { get; set; }
        
        [DataMember]
        public string Workbook { get; set; }
        
        [DataMember]
        public string Worksheet { get; set; }
        
        [DataMember]
        public bool Enabled { get; set; }
    }
    
    /// <summary>
    /// CollectionDataContract makes the type serialize as a plain repeated list of its items, not
    /// as an object with members, under its own contract name.
    /// </summary>
    [CollectionDataContract]
    public class AssayExcelFiles : List<AssayExcelFile> {
    }
    
    [DataContract]
    public class AssayLibrary {
        
        /// <summary>
        /// Items in this sequence are serialized by their runtime type, so each concrete subtype
        /// sent here must appear in the KnownType list on EntityBase.
        /// </summary>
        [DataMember]
        public IEnumerable<EntityBase> List { get; set; }
    }
    
    /// <summary>
    /// Assays, DistillationUnits and DistillationUnit all hold Mode items; only their contract
    /// names tell them apart on the wire.
    /// </summary>
    [CollectionDataContract]
    public class Assays : List<Mode> {
    }
    
    [CollectionDataContract]
    public class DistillationUnits : List<Mode> {
    }
    
    [CollectionDataContract]
    public class Supplies : List<Supply> {
    }
    
    [DataContract]
    public class Case : EntityBase {
    }
    
    [DataContract]
    public class Component : PropertiedEntityBase {
    }
    
    [DataContract]
    public class CompositeDataValue : EntityBase {
        
        [DataMember]
        public DataValue Data { get; set; }
    }
    
    /// <summary>
    /// Holds six numeric fields with no link between them. A member missing from a message stays 0,
    /// and nothing checks that Min is no greater than Max.
    /// </summary>
    [DataContract]
    public class DataValue {
        
        [DataMember]
        public double Min { get; set; }
        
        [DataMember]
        public double Max { get; set; }
        
        [DataMember]
        public double Fix { get; set; }
        
        [DataMember]
        public double Value { get; set; }
        
        [DataMember]
        public double IPrice { get; set; }
        
        [DataMember]
        public double Marginal { get; set; }
    }
    
    [CollectionDataContract]
    public class DistillationUnit : List<Mode> {
    }
    
    /// <summary>
    /// InputData and OutputData have the same str/num shape; TestWireData takes one and returns the
    /// other.
    /// </summary>
    [DataContract]
    public class InputData {
        
        [DataMember]
        public string str { get; set; }
        
        [DataMember]
        public int num { get; set; }
    }
    
    [DataContract]
    public class OutputData {
        
        [DataMember]
        public string str { get; set; }
        
        [DataMember]
        public int num { get; set; }
    }
    
    /// <summary>
    /// Abstract, and absent from the KnownType list, so only Crude and NonCrude appear on the wire
    /// as materials.
    /// </summary>
    [DataContract]
    public abstract class MaterialBase : PropertiedEntityBase {
        
        [DataMember]
        public DataValue Cost { get; set; }
        
        /// <summary>
        /// If the member is missing, the enum default 0 applies, which is Volume, not Unknown.
        /// </summary>
        [DataMember]
        public BasisType Basis { get; set; }
        
        [DataMember]
        public int Group { get; set; }
        
        [DataMember]
        public bool Liquid { get; set; }
    }
    
    [DataContract]
    public class Mode : EntityBase {
        
        /// <summary>
        /// IsRequired means that deserializing a Mode without Source throws a
        /// SerializationException.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Source { get; set; }
        
        [DataMember]
        public System.DateTime Updated { get; set; }
        
        [DataMember]
        public IEnumerable<Crude> Crudes { get; set; }
        
        [DataMember]
        public Tower Atmospheric { get; set; }
        
        [DataMember]
        public Tower Vacuum { get; set; }
    }
    
    /// <summary>
    /// Thirteen concrete types are registered here, and derived types inherit that registration. A
    /// new subtype returned through an EntityBase-typed member fails to serialize until it is added
    /// to this list.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Case))]
    [KnownType(typeof(Component))]
    [KnownType(typeof(CompositeDataValue))]
    [KnownType(typeof(Crude))]
    [KnownType(typeof(Cut))]
    [KnownType(typeof(Mode))]
    [KnownType(typeof(NonCrude))]
    [KnownType(typeof(Period))]
    [KnownType(typeof(Property))]
    [KnownType(typeof(PropertyCalculator))]
    [KnownType(typeof(Result))]
    [KnownType(typeof(Tower))]
    [KnownType(typeof(UnitOfMeasure))]
    public class EntityBase : IEntityBase {
        
        /// <summary>
        /// Name, Description and References are all IsRequired, so every entity subtype must carry
        /// all three when deserialized. IEntityBase exposes only the first two.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }
        
        [DataMember(IsRequired = true)]
        public string Description { get; set; }
        
        [DataMember(IsRequired = true)]
        public IEnumerable<string> References { get; set; }
    }
    
    [DataContract]
    public class NonCrude : MaterialBase {
    }
    
    [CollectionDataContract]
    public class Periods : List<Period> {
    }
    
    [DataContract]
    public class Period : EntityBase {
    }
    
    [DataContract]
    public abstract class PropertiedEntityBase : EntityBase {
        
        [DataMember]
        public IEnumerable<Property> Properties { get; set; }
    }
    
    [DataContract]
    public class Property : EntityBase {
        
        [DataMember]
        public double Value { get; set; }
        
        [DataMember]
        public string StringValue { get; set; }
    }
    
    /// <summary>
    /// A crude holds cuts, and each cut lists component entities as its composition, which gives a
    /// crude, then cut, then component tree.
    /// </summary>
    [DataContract]
    public class Crude : MaterialBase {
        
        [DataMember]
        public IEnumerable<Cut> Cuts { get; set; }
    }
    
    [DataContract]
    public class Cut : PropertiedEntityBase {
        
        [DataMember]
        public IEnumerable<Component> Composition { get; set; }
    }
    
    [DataContract]
    public class PropertyCalculator : EntityBase {
        
        [DataMember]
        public IEnumerable<DataValue> IndexProperties { get; set; }
        
        [DataMember]
        public string Expression { get; set; }
        
        [DataMember]
        public bool Inversion { get; set; }
    }
    
    [CollectionDataContract]
    public class PropertyCalculators : List<PropertyCalculator> {
    }
    
    [CollectionDataContract]
    public class Results : List<Result> {
    }
    
    /// <summary>
    /// Binds one Case and one Period to a set of CompositeDataValue entries, each of which wraps a
    /// DataValue.
    /// </summary>
    [DataContract]
    public class Result : EntityBase {
        
        [DataMember]
        public Case Case { get; set; }
        
        [DataMember]
        public Period Period { get; set; }
        
        [DataMember]
        public IEnumerable<CompositeDataValue> Properties { get; set; }
    }
    
    [DataContract]
    public class Supply {
        
        [DataMember]
        public IEnumerable<Crude> Crudes { get; set; }
        
        [DataMember]
        public IEnumerable<NonCrude> NonCrudes { get; set; }
    }
    
    [DataContract]
    public class Tower : EntityBase {
        
        [DataMember]
        public IEnumerable<Property> Utilities { get; set; }
        
        [DataMember]
        public double ModeValue { get; set; }
    }
    
    [CollectionDataContract]
    public class Units : List<UnitOfMeasure> {
    }
    
    [DataContract]
    public class UnitOfMeasure : EntityBase {
    }
    
    /// <summary>
    /// The values jump from 1 to 999. Only values marked EnumMember can be serialized, so any other
    /// cast integer fails at serialization time.
    /// </summary>
    [DataContract]
    public enum BasisType {
        
        [EnumMember]
        Volume = 0,
        
        [EnumMember]
        Mass = 1,
        
        [EnumMember]
        Unknown = 999,
    }
    
    /// <summary>
    /// Send is one-way, so the service does not wait for the client to handle the callback. The
    /// spot-crude contract names this interface as its callback type.
    /// </summary>
    public interface ICallback {
        
        [OperationContract(IsOneWay = true)]
        void Send(string data);
    }
    
    public interface IEntityBase {
        
        string Name { get; set; }
        
        string Description { get; set; }
    }
    
    [ServiceContract]
    public interface IPSCAssaySvc {
        
        [OperationContract]
        void SubmitAssays(Assays assays);
        
        /// <summary>
        /// Takes a list of mode names and returns matching Mode entries as an Assays collection.
        /// </summary>
        [OperationContract]
        Assays GetAssays(IEnumerable<string> modeNames);
        
        [OperationContract]
        IEnumerable<EntityBase> GetAssayLibrary();
        
        [OperationContract]
        string GetHelloWorld();
    }
    
    [ServiceContract]
    public interface IPSCDistillationSvc {
        
        [OperationContract]
        void SubmitDistillationUnits(DistillationUnits distUnits);
        
        [OperationContract]
        DistillationUnits GetDistillation(IEnumerable<string> distUnits);
    }
    
    /// <summary>
    /// CallbackContract needs a duplex binding, and SessionMode.Required rejects bindings that do
    /// not support sessions. An empty Namespace places the contract in no XML namespace instead of
    /// the WCF default.
    /// </summary>
    [ServiceContract(Namespace = "", CallbackContract = typeof(ICallback), SessionMode = SessionMode.Required)]
    public interface IPSCSpotCrudeSvc {
        
        /// <summary>
        /// One-way, so the client returns at once and gets no fault if the operation fails.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Start();
        
        [OperationContract]
        string GetStatus();
        
        [OperationContract]
        OutputData TestWireData(InputData testData);
        
        [OperationContract]
        void EvaluateCrude();
        
        [OperationContract]
        void UpdateAssays();
        
        [OperationContract]
        void Exit();
        
        [OperationContract]
        void Error();
        
        [OperationContract]
        void RefreshData();
        
        [OperationContract]
        IEnumerable<EntityBase> GetAssayLibrary();
        
        [OperationContract]
        Assays GetAssays();
        
        [OperationContract]
        DistillationUnits GetDistUnits();
        
        [OperationContract]
        Supplies GetSupplies();
        
        [OperationContract]
        Periods GetPeriods();
        
        /// <summary>
        /// Cases and messages use types from other namespaces, and those types have their own
        /// contracts.
        /// </summary>
        [OperationContract]
        VALRIVIACase.Cases GetCases();
        
        [OperationContract]
        Results GetResults();
        
        [OperationContract]
        Units GetUnits();
        
        [OperationContract]
        PropertyCalculators GetPropertyCalculators();
        
        [OperationContract]
        AssayExcelFiles GetAssayExcelFiles();
        
        [OperationContract]
        VALRIVIAMessageContract.Messages GetMessages();
        
        [OperationContract]
        string GetCurrentAssay();
        
        [OperationContract]
        int GetCreateMicrocutData();
        
        /// <summary>
        /// Each Set operation pairs with a Get operation of the same collection type: SetAssays
        /// with GetAssays, SetCurrentAssay with GetCurrentAssay, and so on.
        /// </summary>
        [OperationContract]
        void SetAssays(Assays _assays);
        
        [OperationContract]
        void SetSupplies(Supplies _supplies);
        
        [OperationContract]
        void SetDistUnits(DistillationUnits _distUnits);
        
        [OperationContract]
        void SetMessages(VALRIVIAMessageContract.Messages _messages);
        
        [OperationContract]
        void SetPeriods(Periods _periods);
        
        [OperationContract]
        void SetCases(VALRIVIACase.Cases _cases);
        
        [OperationContract]
        void SetPropertyCalculators(PropertyCalculators _propertyCalculators);
        
        [OperationContract]
        void SetAssayExcelFiles(AssayExcelFiles _assayExcelFiles);
        
        [OperationContract]
        void SetCurrentAssay(string _currentAssay);
        
        [OperationContract]
        void SetCreateMicrocutData(int _createMicrocutData);
    }
    
    /// <summary>
    /// Takes a list of supply names and returns a Supplies collection, the same shape that
    /// SubmitSupplies sends.
    /// </summary>
    [ServiceContract]
    public interface IPSCSupplySvc {
        
        [OperationContract]
        void SubmitSupplies(Supplies supplies);
        
        [OperationContract]
        Supplies GetSupplies(IEnumerable<string> supplyList);
    }
}
#pragma warning restore 1591

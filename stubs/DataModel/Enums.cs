// Stand-in for the torneTec.Veos.Libraries.DataModel library (the product's shared data model interfaces), declared from the ModelController's own callers.
namespace torneTec.Veos.Libraries.DataModel
{
    public enum ApplicationPortTransmissionType
    {
    }

    public enum ApplicationProcessKind
    {
        C,
        Rtap,
    }

    public enum BusProtocol
    {
        Undefined,
    }

    public enum CanBusOperationMode
    {
        CAN20,
    }

    public enum ChecksumAlgorithm
    {
        Sha512,
        Md5,
    }

    public enum CommunicationPackageType
    {
        User,
        Standard,
        StandardLegacy,
        CommunicationPackageProvider,
    }

    public enum CommunicationProtocol
    {
        Tcp,
        Invalid,
        ShipSimModel,
    }

    public enum ConnectionType
    {
        Ptp,
    }

    public enum EthIpConfigurationType
    {
    }

    public enum EthOperationMode
    {
    }

    public enum FileType
    {
        ApplicationCodeCoverageBinary,
        OtherFileType,
        ApplicationDescriptionFile,
        SystemStructureDescriptionFile,
        ApplicationProcessDescriptionFile,
        Asam2LevelMeasurementSystemFile,
        DownloadFile,
        SignalTableFile,
        RealTimeDatabaseFile,
        SymbolFile,
        ExperimentSoftwareConfigurationFile,
        MeasurementInformationFile,
        HexFile,
        TraceFileBeforeValidation,
        TraceFileNotContainingAddressInformation,
        TraceFileContainingAddressInformation,
        MapFile,
        DebugFile,
        CustomDownloadFile,
    }

    public enum InstructionSetArchitecture
    {
        Undefined,
    }

    public enum LinBusOperationMode
    {
    }

    public enum OsType
    {
        VEOS,
    }

    public enum PeriodicState
    {
    }

    public enum SignalDataType
    {
        Binary,
        Boolean,
        UInt8,
        Int8,
        UInt16,
        Int16,
        UInt32,
        Int32,
        UInt64,
        Int64,
        Single,
        Double,
        Undefined,
        Variant,
    }
}

namespace Autodesk.Connectivity.WebServices.WCF.FilestoreSvc {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.FilestoreSvc.FilestoreService")]
    [WCFExtrasPlus.Soap.SoapHeaders()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal interface FilestoreService {
        
        // CODEGEN: Generating message contract since the wrapper name (DownloadFilePartRequest) of message DownloadFilePartRequest does not match the default value (DownloadFilePart)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/DownloadFilePart", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/DownloadFilePartR" +
            "esponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [WCFExtrasPlus.Soap.SoapHeaderAttribute("CompressionHeader", typeof(CompressionHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
        [WCFExtrasPlus.Soap.SoapHeaderAttribute("FileTransferHeader", typeof(FileTransferHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.Out)]
        DownloadFilePartResponse DownloadFilePart(DownloadFilePartRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (QueueSVFGenerateJobRequest) of message QueueSVFGenerateJobRequest does not match the default value (QueueSVFGenerateJob)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/QueueSVFGenerateJob", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/QueueSVFGenerateJobRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        QueueSVFGenerateJobResponse QueueSVFGenerateJob(QueueSVFGenerateJobRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetSvfPartFileSizeRequest) of message GetSvfPartFileSizeRequest does not match the default value (GetSvfPartFileSize)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetSvfPartFileSize", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetSvfPartFileSizeResp" +
            "onse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetSvfPartFileSizeResponse GetSvfPartFileSize(GetSvfPartFileSizeRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (DownloadSVFPartRequest) of message DownloadSVFPartRequest does not match the default value (DownloadSVFPart)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/DownloadSVFPart", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/DownloadSVFPartRe" +
            "sponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [WCFExtrasPlus.Soap.SoapHeaderAttribute("CompressionHeader", typeof(CompressionHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
        [WCFExtrasPlus.Soap.SoapHeaderAttribute("FileTransferHeader", typeof(FileTransferHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.Out)]
        DownloadSVFPartResponse DownloadSVFPart(DownloadSVFPartRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetWatermarkedDwfFileSizeRequest) of message GetWatermarkedDwfFileSizeRequest does not match the default value (GetWatermarkedDwfFileSize)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetWatermarkedDwfFile" +
            "Size", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetWatermarkedDwfFileSizeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetWatermarkedDwfFileSizeResponse GetWatermarkedDwfFileSize(GetWatermarkedDwfFileSizeRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (DownloadWatermarkedDwfFilePartRequest) of message DownloadWatermarkedDwfFilePartRequest does not match the default value (DownloadWatermarkedDwfFilePart)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/DownloadWatermarked" +
            "DwfFilePart", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/DownloadWatermarkedDwfFileP" +
            "artResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [WCFExtrasPlus.Soap.SoapHeaderAttribute("CompressionHeader", typeof(CompressionHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
        [WCFExtrasPlus.Soap.SoapHeaderAttribute("FileTransferHeader", typeof(FileTransferHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.Out)]
        DownloadWatermarkedDwfFilePartResponse DownloadWatermarkedDwfFilePart(DownloadWatermarkedDwfFilePartRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (UploadFilePartRequest) of message UploadFilePartRequest does not match the default value (UploadFilePart)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/UploadFilePart", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/UploadFilePartRes" +
            "ponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [WCFExtrasPlus.Soap.SoapHeaderAttribute("FileTransferHeader", typeof(FileTransferHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
        UploadFilePartResponse UploadFilePart(UploadFilePartRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (UploadExternalFileRequest) of message UploadExternalFileRequest does not match the default value (UploadExternalFile)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/UploadExternalFile" +
            "", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/UploadExternalFileResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [WCFExtrasPlus.Soap.SoapHeaderAttribute("FileTransferHeader", typeof(FileTransferHeader), Direction=WCFExtrasPlus.Soap.SoapHeaderDirection.In)]
        UploadExternalFileResponse UploadExternalFile(UploadExternalFileRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (CopyFileRequest) of message CopyFileRequest does not match the default value (CopyFile)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/CopyFile", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/CopyFileRespons" +
            "e")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        CopyFileResponse CopyFile(CopyFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetRegisteredExternalF" +
            "ileUploaderNames", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetRegisteredExternalFileU" +
            "ploaderNamesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string[] GetRegisteredExternalFileUploaderNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetMaximumPartSize", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetMaximumPa" +
            "rtSizeResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        long GetMaximumPartSize();
        
        // CODEGEN: Generating message contract since the wrapper name (GetContentSourcePropertiesRequest) of message GetContentSourcePropertiesRequest does not match the default value (GetContentSourceProperties)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetContentSourceProp" +
            "erties", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetContentSourcePropertiesResponse" +
            "")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetContentSourcePropertiesResponse GetContentSourceProperties(GetContentSourcePropertiesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetContentSourceTextRequest) of message GetContentSourceTextRequest does not match the default value (GetContentSourceText)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetContentSourceText" +
            "", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetContentSourceTextResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetContentSourceTextResponse GetContentSourceText(GetContentSourceTextRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetContentSourceDeepIndexRequest) of message GetContentSourceDeepIndexRequest does not match the default value (GetContentSourceDeepIndex)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetContentSourceDeep" +
            "Index", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetContentSourceDeepIndexResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetContentSourceDeepIndexResponse GetContentSourceDeepIndex(GetContentSourceDeepIndexRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetContentSourcePropertyDefinitionsRequest) of message GetContentSourcePropertyDefinitionsRequest does not match the default value (GetContentSourcePropertyDefinitions)
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetContentSourcePro" +
            "pertyDefinitions", ReplyAction="http://AutodeskDM/Filestore/Filestore/12/09/2024/FilestoreService/GetContentSourcePropert" +
            "yDefinitionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetContentSourcePropertyDefinitionsResponse GetContentSourcePropertyDefinitions(GetContentSourcePropertyDefinitionsRequest request);
    }
}

namespace LanviLia.ServiceReference {
    using System;
    
    
    /// <summary>
    /// Genera la información de contrato del servicio.
    /// De forma manual se colocaron los atributos ServiceKnownType.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IBelvoRioWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    
    public interface IBelvoRioWCF {
        /// <summary>
        /// Actualiza un componente con los registros <paramref name="Delta" />
        /// </summary>
        /// <param name="ProviderName">Nombre del Component.</param>
        /// <remarks>AS - ApplyUpdates método de la interfaz IAppServer.</remarks>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IBelvoRioWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        /// <param name="ProviderName">Nombre del Component.</param>
        /// <remarks>AS - GetRecords método de la interfaz IAppServer.</remarks>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/AS_GetRecords", ReplyAction="http://kactus/IBelvoRioWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        /// <param name="ProviderName">Nombre del Component.</param>
        /// <remarks>AS - AS_DataRequest método de la interfaz IAppServer.</remarks>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/AS_DataRequest", ReplyAction="http://kactus/IBelvoRioWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        /// <remarks>AS - AS_GetProviderNames método de la interfaz IAppServer.</remarks>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/AS_GetProviderNames", ReplyAction="http://kactus/IBelvoRioWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        /// <param name="ProviderName">Nombre del Component.</param>
        /// <remarks>AS - AS_GetParams método de la interfaz IAppServer.</remarks>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/AS_GetParams", ReplyAction="http://kactus/IBelvoRioWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        /// <param name="ProviderName">Nombre del Component.</param>
        /// <remarks>AS - AS_RowRequest método de la interfaz IAppServer.</remarks>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/AS_RowRequest", ReplyAction="http://kactus/IBelvoRioWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        /// <param name="ProviderName">Nombre del Component.</param>
        /// <remarks>AS - AS_Execute método de la interfaz IAppServer.</remarks>
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/AS_Execute", ReplyAction="http://kactus/IBelvoRioWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/ProgramLogin", ReplyAction="http://kactus/IBelvoRioWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/Generic", ReplyAction="http://kactus/IBelvoRioWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/BuscarFechaServidor", ReplyAction="http://kactus/IBelvoRioWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/ActualizarSalidas", ReplyAction="http://kactus/IBelvoRioWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IBelvoRioWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/GenerarRMT", ReplyAction="http://kactus/IBelvoRioWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/AsignaEmpresa", ReplyAction="http://kactus/IBelvoRioWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IBelvoRioWCF/EjecutarSQL", ReplyAction="http://kactus/IBelvoRioWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}

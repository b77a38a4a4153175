using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Resources;
using Ralsalio.CyriRex.Resources;


namespace Ralsalio.CyriRex
{
	//*******************************************************************
	// CyriRex Component
	//*******************************************************************

    /// <summary>
    /// Interface de l'objet CyriRex
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="ICyriRexComponent"]/*' />
    [ComVisible(true),
     Guid("32D03101-78D5-465a-8195-802AE9894AAA")]
    public interface ICyriRexComponent
    {

        /// <summary>
        /// Seuil de qualité utilisé en acquisition Live.
        /// </summary>
        int LiveQualityThreshold
        {
            // The getter is exposed to COM clients. The value is an int here, while the live
            // quality reported through QualityEventHandler and TemplateQuality is a byte, so only
            // 0 to 255 can ever be reached by a reported quality.
            [ComVisible(true)] get;
            // The setter is exposed to COM like the getter. The device-side counterpart is
            // IEnrollmentDevice.SetLiveQualityThreshold, and
            // IEnrollmentDevice2.GetLiveQualityThreshold reads it back.
            [ComVisible(true)] set;

        }

        /// <summary>
        /// Seuil de qualité utilisé en acquisition Live.
        /// </summary>
        [Obsolete("ICyriRexComponent.QualityThreshold has been deprecated. Please investigate the use of ICyriRexComponent.LiveQualityThreshold instead.")]
        [ComVisible(false)]
        int QualityThreshold
        {
            // This property is hidden from COM by ComVisible(false) and marked obsolete. COM
            // clients only ever see LiveQualityThreshold, so both names must stay bound to the
            // same threshold.
            get;
            // Writing through this obsolete name produces a compiler warning for .NET callers. It
            // is kept so existing callers still build.
            set;
        }

        /// <summary>
		/// Intervention ou non d'une fenêtre d'erreur qui propose de réitérer l'acquisition.
		/// </summary>
        [ComVisible(true)]
        bool RetryAcquisition
        {
            // When true, an error window offers to repeat the acquisition. Its texts come from the
            // RETRY_ACQ_* resources, with one caption and message pair per failure kind.
            get;
            set;
        }

        /// <summary>
		/// Acceptation ou non des enrôlements sur des images de mauvaise qualité.
		/// </summary>
        [ComVisible(true)]
        bool AcceptBadQualityEnrollment
        {
            // When true, a template of insufficient quality can still be returned.
            // ErrorCodes.WARNING_BAD_QUALITY_ACCEPTED (20) exists for that outcome, so a caller
            // that treats any Status other than IED_NO_ERROR as failure will reject these results.
            get;
            set;
        }

        /// <summary>
        /// Durée pendant laquelle le coder mesure la qualité du template pour récupérer plusieurs templates et garder le meilleur.
        /// </summary>
        [ComVisible(true)]
        int TimeoutQualityCoder
        {
            // Several templates are coded during this period and the best one is kept. The unit of
            // the value is not stated by the interface.
            get;
            set;
        }

        /// <summary>
        /// Force le composant à s'exprimer dans la culture passée en parametre.
        /// </summary>
        /// <param name="culture">Culture dans laquelle afficher les messages, en chaine de caracteres (ex: "en-US").</param>
        [ComVisible(true)]
        void SetCulture(string culture);

        /// <summary>
        /// Activation de la barre de qualité en acquisition Live.
        /// </summary>
        [ComVisible(true)]
        bool ShowLiveQualityBar
        {
            // This is the COM-visible name. The obsolete ShowQualityBar describes the same switch.
            get;
            set;
        }

        /// <summary>
        /// Activation de la barre de qualité en acquisition Live.
        /// </summary>
        [Obsolete("ICyriRexComponent.ShowQualityBar has been deprecated. Please investigate the use of ICyriRexComponent.ShowLiveQualityBar instead.")]
        [ComVisible(false)]
        bool ShowQualityBar
        {
            // This name is hidden from COM and obsolete. It must stay tied to ShowLiveQualityBar
            // so both names report the same state.
            get;
            set;
        }

        /// <summary>
        /// Activation de la barre de seuil de qualité en acquisition Live.
        /// </summary>
        [ComVisible(true)]
        bool ShowLiveQualityThreshold
        {
            // This is the COM-visible name. The obsolete ShowQualityThreshold describes the same
            // switch.
            get;
            set;
        }

        /// <summary>
        /// Activation de la barre de seuil de qualité en acquisition Live.
        /// </summary>
        [Obsolete("ICyriRexComponent.ShowQualityThreshold has been deprecated. Please investigate the use of ICyriRexComponent.ShowLiveQualityThreshold instead.")]
        [ComVisible(false)]
        bool ShowQualityThreshold
        {
            // This name is hidden from COM and obsolete, and it duplicates
            // ShowLiveQualityThreshold.
            get;
            set;
        }

        /// <summary>
        /// Indique si une acquisition est en cours.
        /// </summary>
        [ComVisible(true)]
        bool AcquisitionIsRunning
        {
            // The property is read-only, so callers can query it but cannot stop a capture through
            // it. Stopping goes through IEnrollmentDevice.CancelAcquisition.
            get;
        }

        /// <summary>
        /// Active ou désactive l'enregistrement des images pendant l'acquisition.
        /// </summary>
        [ComVisible(true)]
        bool  LiveImage
        {
            // The property is write-only, so the current setting cannot be read back through this
            // interface. Where images are written is set separately, per finger status, with
            // SetImagePath.
            set;
        }

        /// <summary>
        /// Configure le composant CyriRex pour logger les images pendant l'acquisition.
        /// </summary>
        /// <param name="fingerStatus">Type de l'image à logger.</param>
        /// <param name="imagePath">Chemin vers le logger.</param>
        [ComVisible(true)]
        void SetImagePath(FingerEventStatus fingerStatus, string imagePath);

        /// <summary>
        /// Algorithme de codage à utiliser.
        /// </summary>
        [ComVisible(true)]
        CoderAlgorithm CoderAlgorithm
        {
            // The values run from V6 = 0 to EmbeddedCoder = 3. These numbers cross the COM
            // boundary, so existing members must keep their values.
            get;
            set;
        }

        /// <summary>
		/// Activation de la consolidation
		/// </summary>
        [ComVisible(true)]
        bool Consolidation
        {
            // The device-side counterparts are GetConsolidation and SetConsolidation.
            // ErrorCodes.IED_ERR_TIMEOUT describes the end of an acquisition with the finger not
            // consolidated.
            get;
            set;
        }

        /// <summary>
        /// Stratégie d'acquisition
        /// </summary>
        [ComVisible(true)]
        AcquisitionModeStrategy AcquisitionModeStrategy
        {
            // The values are fixed from EXPERT = 0 to ANTI_SPOOFING = 4. IAcquisitionModeStrategy
            // exposes the same choice through methods.
            get;
            set;
        }

        /// <summary>
		/// Nom du périphérique actif.
		/// </summary>
        [ComVisible(true)]
        string DeviceName
        {
            // The name is expected to match one of the entries returned by GetConnectedDevices. On
            // the device side it corresponds to SetActiveDevice and GetActiveDevice.
            get;
            set;
        }
        /// <summary>
        /// Gestion du mode Juvenile
        /// </summary>
        [ComVisible(true)]
        bool JuvenileMode
        {
            // The device-side counterparts are GetJuvenileMode and SetJuvenileMode.
            get;
            set;
        }

        /// <summary>
        /// Format du template
        /// </summary>
        [ComVisible(true)]
        TemplateFormat TemplateFormat
        {
            // This sets the output format of Template. IEnrollmentResult also carries a
            // TemplateFormat, so the format a result reports can be checked against the one
            // requested here.
            get;
            set;
        }

        /// <summary>
        /// Timeout d'acquisition
        /// </summary>
        [ComVisible(true)]
        int Timeout
        {
            // The value is an int here, but IEnrollmentDevice.SetTimeout takes a UInt16. Only 0 to
            // 65535 fits the device call, and anything negative or larger cannot be passed on
            // unchanged.
            get;
            set;
        }

        /// <summary>
        /// Niveau de sécurité utilisé.
        /// </summary>
        [ComVisible(true)]
        [Obsolete("ICyriRexComponent.SecurityLevel has been deprecated. Please investigate the use of ICyriRexComponent.ExtSecurityLevel instead.")]
        SecurityLevel SecurityLevel
        {
            // SecurityLevel values are not ordered by strength: HIGH is 256 and MEDIUM is 512.
            // Comparing them numerically gives the wrong ranking.
            get;
            // ExtSecurityLevel uses the same numbers for STANDARD, MEDIUM and HIGH. A cast between
            // the two enums therefore keeps the meaning, but CRITICAL (1024) has no SecurityLevel
            // equivalent.
            set;

        }

        /// <summary>
        /// Permet d'autoriser les échanges entre les niveaux de sécurité "MEDIUM" et "HIGH".
        /// </summary>
        [ComVisible(false)]
        [Obsolete("ICyriRexComponent.SecurityLevelCompatibility has been deprecated. Please investigate the use of ICyriRexComponent.SecurityLevel instead.")]
        int SecurityLevelCompatibility
        {
            // This property is hidden from COM and obsolete. It controls whether verification may
            // cross between the MEDIUM and HIGH levels;
            // ErrorCodes.IED_ERR_SECURITY_LEVEL_COMPATIBILITY_MISMATCH (22) reports a mismatch.
            get;
            set;
        }

        /// <summary>
        /// Lance une acquisition asynchrone de 4 empreintes.
        /// </summary>
        /// <returns></returns>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="ICyriRexComponent"]/method[@name="RunEnroll"]/*' />
        [ComVisible(true)]
        EnrollmentResult RunEnroll();

        /// <summary>
        /// Lance une acquisition de vérification sur un template de référence.
        /// </summary>
        /// <param name="Reference_Template">Template de référence.</param>
        /// <returns></returns>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="ICyriRexComponent"]/method[@name="VerifyResult"]/*' />
        [ComVisible(true)]
        VerifyResult RunCaptureVerify(Object Reference_Template);

        /// <summary>
        /// Retourne la liste des périphériques connectés.
        /// </summary>
        /// <returns></returns>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="ICyriRexComponent"]/method[@name="GetConnectedDevices"]/*' />
        [ComVisible(true)]
        string[] GetConnectedDevices();

        /// <summary>
        /// Connecter l'objet CyriRex avec un objet enrollment device.
        /// </summary>
        /// <remarks>
        /// Si le paramètre Device n'est pas NULL, le composant CyriRex utilisera les fonctions de cet objet.
        /// Sinon, il utilisera les fonctions de l'IEDManager.
        /// </remarks>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="ICyriRexComponent"]/method[@name="BindEnrollmentDevice(IEnrollmentDevice)"]/*' />
        [ComVisible(true)]
        void BindEnrollmentDevice(IEnrollmentDevice Device);

        /// <summary>
        /// Connecter l'objet CyriRex avec un type de capteur.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="ICyriRexComponent"]/method[@name="BindEnrollmentDevice(DeviceType)"]/*' />
        [ComVisible(true)]
        void BindEnrollmentDevice(DeviceType Device);

        /// <summary>
        /// Check les composants accessibles par le système.
        /// </summary>
        /// <returns></returns>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="ICyriRexComponent"]/method[@name="CheckAvailableComponents"]/*' />
        [ComVisible(true)]
        DeviceType[] CheckAvailableComponents();

        /// <summary>
        /// Niveau de sécurité utilisé.
        /// </summary>
        [ComVisible(true)]
        ExtendedSecurityLevel ExtSecurityLevel
        {
            // CRITICAL = 1024 exists only in ExtendedSecurityLevel. On the device side only
            // IEnrollmentDevice3 can receive it, through SetExtendedSecurityLevel.
            get;
            set;
        }

        /// <summary>
        /// Format des templates de la liste de comparaison.
        /// </summary>
        [ComVisible(true)]
        void SetMatchingTemplateListFormat(TemplateFormat template_format);

        /// <summary>
        /// Format des templates de la liste de comparaison.
        /// </summary>
        [ComVisible(true)]
        TemplateFormat GetMatchingTemplateListFormat();

        /// <summary>
        /// Compare un template de référence à une liste de templates.
        /// </summary>
        [ComVisible(true)]
        VerifyResult RunVerifyMatch(Object Reference_Template, System.Collections.Generic.IList<Object> Matching_Templates_List);
    }


    /// <summary>
    /// Liste des codes erreurs de EIDLibCOM
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//enum[@name="ErrorCodes"]/*' />
    [ComVisible(true),
     Guid("981BDAA8-445F-447a-9B45-CDB3AA82359D")]
    public enum ErrorCodes
    {
        // EIDLibError
        /// <summary>
        /// Pas d'erreur
        /// </summary>
        IED_NO_ERROR = 0,

        /// <summary>
        /// Identificateur du device non valide
        /// </summary>
        IED_ERR_INVALID_DEVICE_IDENTIFIER = 1,

        /// <summary>
        /// Problème de licence
        /// </summary>
        IED_ERR_LICENSE = 2,

        /// <summary>
        /// Paramètre incorrect
        /// </summary>
        IED_ERR_INVALID_PARAMETER = 3,

        /// <summary>
        /// Un des paramètres de la fonction est NULL
        /// </summary>
        IED_ERR_NULL_PARAMETER = 4,

        /// <summary>
        /// Erreur de communication entre EIDLibCOM et le driver
        /// </summary>
        IED_ERR_COMMUNICATION = 5,

        /// <summary>
        /// Fin de l'acquisition et doigt non consolidé du fait du timeout
        /// </summary>
        IED_ERR_TIMEOUT = 6,

        /// <summary>
        /// Erreur d'enrolement
        /// </summary>
        IED_ERR_ENROLLMENT = 7,

        /// <summary>
        /// Erreur lors de la vérification de l'empreinte
        /// </summary>
        IED_ERR_VERIFY = 8,

        /// <summary>
        /// Erreur de consolidation
        /// </summary>
        IED_ERR_CONSOLIDATION = 9,

        /// <summary>
        /// Template non valide
        /// </summary>
        IED_ERR_INVALID_TEMPLATE = 10,

        /// <summary>
        /// Erreur de codage
        /// </summary>
        IED_ERR_CODER = 11,

        /// <summary>
        /// Annulation de l'acquisition
        /// </summary>
        IED_ERR_CANCEL_ACQUISITION = 12,

        /// <summary>
        /// Erreur d'acquisition
        /// </summary>
        IED_ERR_INTERNAL = 13,

        /// <summary>
        /// Erreur Inconnue
        /// </summary>
        IED_ERR_UNKOWN = 14,

        /// <summary>
        /// Le doigt présenté n’a pas permis d’identifier la personne
        /// </summary>
        IED_ERR_NO_HIT = 15,

        /// <summary>
        /// Les doigts lors des acquisitions ne correspondent pas
        /// </summary>
        IED_ERR_FINGERS_NO_MATCH = 16,

        /// <summary>
        /// La qualité du doigt n'est pas suffisante.
        /// Cette erreur n'est utilisée que si l'acquisition bas niveau ne gère pas la qualité
        /// </summary>
        IED_ERR_BAD_QUALITY = 17,

        /// <summary>
        /// Le fichier n’a pas pu être trouvé
        /// </summary>
        IED_ERR_FILE_NOT_FOUND = 18,

        /// <summary>
        /// Methode pas encore implémentée
        /// </summary>
        IED_ERR_METHOD_NOT_IMPLEMENTED = 19,

        /// <summary>
        /// Template validé malgré la qualité autorisée
        /// </summary>
        WARNING_BAD_QUALITY_ACCEPTED = 20,

        /// <summary>
        /// Erreur lors du chargement d'un type de device (erreur de chargement du driver)
        /// </summary>
        IED_ERR_LOAD_DEVICE_TYPE = 21,

        /// <summary>
        /// Niveaux de sécurité incompatibles
        /// </summary>
        IED_ERR_SECURITY_LEVEL_COMPATIBILITY_MISMATCH = 22,

        /// <summary>
        /// Aucun périphérique connecté
        /// </summary>
        IED_ERR_NO_DEVICE = 23,

        /// <summary>
        /// Device déjà chargé
        /// </summary>
        IED_ERR_DEVICE_ALREADY_LOADED = 24,

        /// <summary>
        /// Fausse empreinte détectée
        /// </summary>
        IED_ERR_FALSE_FINGER_DETECTED = 25,

        /// <summary>
        /// Le doigt est trop humide
        /// </summary>
        IED_ERR_MOIST_FINGER = 26,

        /// <summary>
        /// Le doigt a bougé pendant l'acquisition
        /// </summary>
        IED_ERR_MOVED_FINGER = 27,

        /// <summary>
        /// Le doigt n'est pas convenablement appuyé sur le capteur.
        /// </summary>
        IED_ERR_SATURATED_FINGER = 28,

        /// <summary>
        /// Le doigt n'est pas convenablement appuyé sur le capteur.
        /// </summary>
        IED_ERR_INVALID_FINGER = 29
    }

    /// <summary>
    /// Delegate appelée lors de l'apparition d'une boite d'erreur tractée (fenêtre d'interface avec l'utilisateur).
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//delegate[@name="ErrorDialogEventHandler"]/*' />
    internal delegate void ErrorDialogEventHandler(
        ref RalsalioErrorDialog i_ErrorDialog
    );

	//*******************************************************************
	// Component events
	//*******************************************************************

    /// <summary>
    /// Delegate appelée lors de l'annulation par l'utilisateur d'une interface de capture tractée.
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//delegate[@name="AcquisitionCanceledEventHandler"]/*' />
    internal delegate void AcquisitionCanceledEventHandler();

    /// <summary>
    /// Delegate appelée lors de la fin de la capture d'empreintes.
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//delegate[@name="EnrollTerminatedEventHandler"]/*' />
    internal delegate void EnrollTerminatedEventHandler(
        bool        immediateStop,
        int         quality
    );

    /// <summary>
    /// Delegate appelée lors de la validation d'une interface de visualisation du résultat de stacking tractée.
    /// </summary>
    /// <remarks>
    /// Véritable seulement si l'interface contient un autre algorithme que la capture de 4 empreintes.
    /// </remarks>
    /// <include file='CsharpTypes_CyriRex.xml' path='//delegate[@name="EnrollValidatedEventHandler"]/*' />
    internal delegate void EnrollValidatedEventHandler();

    /// <summary>
    /// Delegate appelée lors de l'apparaition d'une boite de dialogue tractée.
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//delegate[@name="FormShownEventHandler"]/*' />
    internal delegate void FormShownEventHandler();

    /// <summary>
    /// Delegate appelée lors de l'affichage de la valeur du seuil de qualité en
    /// acquisition Live à partir de l'interface de paramétrage des seuils.
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//delegate[@name="TBLiveQualityThresholdEventHandler"]/*' />
    internal delegate void TBLiveQualityThresholdEventHandler(
        int i_quality
    );


    //*******************************************************************
	// Capture index
	//*******************************************************************

    /// <summary>
    /// L'index de la capture en cours, à passer en paramètre à la delegate
    /// demandant la prochaine empreinte. 
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//enum[@name="CaptureIndex"]/*' />
    public enum CaptureIndex
    {
        /// <summary>
        /// Index de la première capture
        /// </summary>
        IMAGE_INDEX1 = 1,

        /// <summary>
        /// Index de la deuxième capture
        /// </summary>
        IMAGE_INDEX2 = 2,
        /// <summary>
        /// Index de la troisème capture
        /// </summary>
        IMAGE_INDEX3 = 3,
    }
    

    /// <summary>
    /// Enum contenant les types de devices qui peuvent être utilisé par le composant CyriRex.
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//enum[@name="DeviceType"]/*' />
    [ComVisible(true),
    Guid("121DD50B-8FF9-4af5-94AC-C06BF0D55287")]
    public enum DeviceType
    {
        /// <summary>
        /// Aucun périphérique BrinoTia n'est appairé
        /// </summary>
        NO_DEVICE,
        /// <summary>
        /// Capteur actif Ralsalio(MA-CI)
        /// </summary>
        ACTIVE_MACI,
        /// <summary>
        /// RalsalioKit (MA-CI)
        /// </summary>
        MORPHOKIT,
        /// <summary>
        /// BrinoTia (CBM-V LW, CBM-E LW, MSO)
        /// </summary>
        BRINOTIA,
        /// <summary>
        /// RalsalioKit FVP
        /// </summary>
        MORPHOKIT_FVP,
        /// <summary>
        /// Périphérique non fonctionnel
        /// </summary>
        DUMMYDEVICE
    }


    /// <summary>
    /// Types de capteurs
    /// </summary>
    internal enum SENSORTYPE
    {
        /// <summary>
        /// Capteur optique BrinoTia
        /// </summary>
        BRINOTIA_OPTIC = 0,
        /// <summary>
        /// Capteur RalsalioAccess
        /// </summary>
        RALSALIO_ACCESS = 1,
        /// <summary>
        /// Capteur FVP
        /// </summary>
        PK_FVP = 2
    }


    /// <summary>
    /// Delegate appelée ici dans CyriRex lors d'un changement d'état du périphérique.
    /// Appel direct de la méthode FingerEvent de la gui Acquisition passée en paramètre de CyriRex.
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//delegate[@name="FingerEventHandler"]/*' />
    public delegate void FingerEventHandler(
        Int32 FingerPosition
    );


    /// <summary>
    /// Delegate appelée ici dans CyriRex lors de l'évenement acquisition de la capture d'une empreinte.
    /// Appel direct de la méthode EnrollmentEvent de la gui Acquisition passée en paramètre de CyriRex.
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//delegate[@name="EnrollmentEventHandler"]/*' />
    public delegate void EnrollmentEventHandler(
       int CaptureIndex
    );

	
	//*******************************************************************
	// Enums
	//*******************************************************************

    /// <summary>
    /// Enumeration des algorithmes utilisables pour le codage.
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//enum[@name="CoderAlgorithm"]/*' />
    [ComVisible(true),
     Guid("8EEAC613-E278-45e1-8B31-5261355AF876")]
    public enum CoderAlgorithm
    {
        /// <summary>
        /// Algorithme de codage V6
        /// </summary>
        V6=0,

        /// <summary>
        /// Algorithme de codage V9
        /// </summary>
        V9=1,

        /// <summary>
        /// Algorithme de codage V10
        /// </summary>
        V10=2,

        /// <summary>
        /// Algorithme embarqué
        /// </summary>
        EmbeddedCoder=3,
    }

	/// <summary>
	/// Enumeration des stratégies d'acquisition possibles sur EIDExpert
	/// </summary>
	/// <include file='CsharpTypes_CyriRex.xml' path='//enum[@name="AcquisitionModeStrategy"]/*' />
    [ComVisible(true),
     Guid("998B105B-96E6-421A-8879-F8E908810876")]
    public enum AcquisitionModeStrategy
    {
        /// <summary>
        /// Correspond à la stratégie intitulée "EIDExpert".
        /// </summary>
        EXPERT = 0,
        /// <summary>
        /// Correspond à la stratégie intitulée "Universel rapide".
        /// </summary>
        UNIVERSAL_FAST = 1,
        /// <summary>
        /// Correspond à la stratégie intitulée "Universel précis".
        /// </summary>
        UNIVERSAL_ACCURATE = 2,
        /// <summary>
        /// Correspond à la stratégie intitulée "Double Face".
        /// </summary>
        /// <remarks>
        /// Cette stratégie est déconseillée pour les versions de firmware inférieures
        /// à 08.00.08.17 des BrinoTia CBM_V_LW et CBM_E_LW. Elle est interdite
        /// pour les versions inférieures à 08.00.08.17. 
        /// Avec ces versions de firmware, cette stratégie est susceptible de 
        /// produire des déconsolidations intempestives.
        /// </remarks>
        FULL_MULTIMODAL = 3,
        /// <summary>
        /// Correspond à la stratégie d'algorithme intitulée "Anti spoofing".
        /// </summary>
        ANTI_SPOOFING = 4
    }


    /// <summary>
    /// Interface de gestion de la stratégie d'acquisition
    /// </summary>
    [ComVisible(true),
     Guid("C6A0754D-147F-4817-BCC9-A37835524274")]
    public interface IAcquisitionModeStrategy
    {
        /// <summary>
        /// Retourne la stratégie d'acquisition utilisée
        /// </summary>
        AcquisitionModeStrategy GetAcquisitionModeStrategy();

        /// <summary>
        /// Modifie la stratégie d'acquisition
        /// </summary>
        /// <param name="i_e_strategy">Stratégie d'acquisition</param>
        void SetAcquisitionModeStrategy(AcquisitionModeStrategy i_e_strategy);
    }


    /// <summary>
    /// Delegate appelée lors d'acquisition pour la mise à jour de l'IHM de consolidation.
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//delegate[@name="ImageEventHandler"]/*' />
    public delegate void ImageEventHandler(
        byte[] ImageBuffer,
        int NbLine,
        int NbColumn,
        int Resolution
        );


    /// <summary>
    /// Delegate appelée lors de l'appercû en temps réel de la qualité du doigt en acquisition.
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//delegate[@name="QualityEventHandler"]/*' />
    public delegate void QualityEventHandler(byte Quality);

    /// <summary>
    /// Enumeration des status de doigt en acquisition.
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//enum[@name="FingerEventStatus"]/*' />
    [ComVisible(true),
     Guid("2EBA6927-66D1-4ed6-BBC1-5A6F8F5D88B4")]
    public enum FingerEventStatus
    {
        /// <summary>
        /// Etat inconnu
        /// </summary>
        UNKNOWN = -1,

        /// <summary>
        /// Aucun doigt détecté
        /// </summary>
        NO_FINGER_DETECTED = 0,

        /// <summary>
        /// Doigt mal placé, il faut le déplacer vers le haut
        /// </summary>
        MOVE_FINGER_UP,

        /// <summary>
        /// Doigt mal placé, il faut le déplacer vers le bas
        /// </summary>
        MOVE_FINGER_DOWN,

        /// <summary>
        /// Doigt mal placé, il faut le déplacer vers la gauche
        /// </summary>
        MOVE_FINGER_LEFT,

        /// <summary>
        /// Doigt mal placé, il faut le déplacer vers la droite
        /// </summary>
        MOVE_FINGER_RIGHT,

        /// <summary>
        /// Il faut appuyer plus fort
        /// </summary>
        PRESS_FINGER_HARDER,

        /// <summary>
        /// Il faut placer son doigt sur le périphérique
        /// </summary>
        LATENT,

        /// <summary>
        /// Vous pouvez retirer votre doigt
        /// </summary>
        REMOVE_FINGER,

        /// <summary>
        /// Acquisition en cours, veuillez patienter
        /// </summary>
        FINGER_OK,

        /// <summary>
        /// Doigt détecté
        /// </summary>
        FINGER_DETECTED,

        /// <summary>
        /// Mauvais placement du doigt
        /// </summary>
        FINGER_MISPLACED,

        /// <summary>
        /// Acquisition en temps réel
        /// </summary>
        LIVE_OK
    }

	//*******************************************************************
	// Interfaces
	//*******************************************************************

    /// <summary>
    /// Interface des enrollment devices (RalsalioKit, RalsalioKit FVP, BrinoTia et MACI).
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/*' />
    [ComVisible(true),
     Guid("2E989127-7C9A-4fdb-893C-C1978C89A3E4")]
    public interface IEnrollmentDevice
    {
        /// <summary>
        /// Lance une acquisition de vérification sur un template de référence.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="CaptureVerify"]/*' />
        [ComVisible(true)]
        VerifyResult CaptureVerify(byte[] i_x_ReferenceTemplate);

        /// <summary>
        /// Lance une acquisition synchrone de 4 empreintes.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="Enroll"]/*' />
        [ComVisible(true)]
        EnrollmentResult Enroll();

        /// <summary>
        /// Retourne la liste des périphériques connectés.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="GetConnectedDevices"]/*' />
        string[] GetConnectedDevices();

        /// <summary>
        /// Arrête l'acquisition.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="CancelAcquisition"]/*' />
        [ComVisible(true)]
        void CancelAcquisition();

        /// <summary>
        /// Modifie le timeout d'acquisition.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="SetTimeout"]/*' />
        [ComVisible(true)]
        void SetTimeout(UInt16 i_Timeout);

        /// <summary>
        /// Retourne le timeout d'acquisition.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="GetTimeout"]/*' />
        [ComVisible(true)]
        UInt16 GetTimeout();

        /// <summary>
        /// Choisit le périphérique à utiliser.
        /// </summary>
        /// <param name="i_ActiveDeviceIdentifier">Nom du périphérique actif</param>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="SetActiveDevice"]/*' />
        [ComVisible(true)]
        void SetActiveDevice(string i_ActiveDeviceIdentifier);

        /// <summary>
        /// Retourne le nom du périphérique en cours d'utilisation.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="GetActiveDevice"]/*' />
        [ComVisible(true)]
        string GetActiveDevice();

        /// <summary>
        /// Définit l'algorithme de codage à utiliser.
        /// </summary>
        /// <param name="i_CoderAlgorithm">Algorithme de codage</param>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="SetCoderAlgorithm"]/*' />
        [ComVisible(true)]
        void SetCoderAlgorithm(CoderAlgorithm i_CoderAlgorithm);

        /// <summary>
        /// Retourne l'algorithme de codage en cours d'utilisation.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="GetCoderAlgorithm"]/*' />
        [ComVisible(true)]
        CoderAlgorithm GetCoderAlgorithm();

        /// <summary>
        /// Retourne la consolidation
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="GetConsolidation"]/*' />
        [ComVisible(true)]
        bool GetConsolidation();

        /// <summary>
        /// Modifie la consolidation
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="SetConsolidation"]/*' />
        [ComVisible(true)]
        void SetConsolidation(bool i_Consolidation);

        /// <summary>
        /// Retourne le handle de la fenêtre parent pour ne pas sortir de l'affichage du display
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="SetDisplayHandle"]/*' />
        [ComVisible(true)]
        void SetDisplayHandle(IntPtr i_Handle);

        /// <summary>
        /// Retourne le handle de la fenêtre parent
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="GetDisplayHandle"]/*' />
        [ComVisible(true)]
        IntPtr GetDisplayHandle();

        /// <summary>
        /// Retourne le mode Juvenile
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="GetJuvenileMode"]/*' /> 
        [ComVisible(true)]
        bool GetJuvenileMode();

        /// <summary>
        /// Modifie le mode Juvenile
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="SetJuvenileMode"]/*' />
        [ComVisible(true)]
        void SetJuvenileMode(bool i_JuvenileMode);

        /// <summary>
        /// Modification le format de sortie du template
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="SetTemplateFormat"]/*' />
        [ComVisible(true)]
        void SetTemplateFormat(TemplateFormat i_TemplateFormat);

        /// <summary>
        /// Retourne le format de sortie du template
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="GetTemplateFormat"]/*' />
        [ComVisible(true)]
        TemplateFormat GetTemplateFormat();

        /// <summary>
        /// S'inscrire pour recevoir les événements liés à l'état du capteur.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="RegisterFingerEvent"]/*' />
        [ComVisible(true)]
        void RegisterFingerEvent(FingerEventHandler FingerEvent);

        /// <summary>
        /// Se désinscrire de l'événement lié à l'état du capteur.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="UnregisterFingerEvent"]/*' />
        [ComVisible(true)]
        void UnregisterFingerEvent(FingerEventHandler FingerEvent);

        /// <summary>
        /// S'inscrire pour recevoir les événements liés aux informations de capture.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="RegisterEnrollmentEvent"]/*' />
        [ComVisible(true)]
        void RegisterEnrollmentEvent(EnrollmentEventHandler EnrollmentEvent);

        /// <summary>
        /// Se désinscrire de l'événement lié aux informations de capture.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="UnregisterEnrollmentEvent"]/*' />
        [ComVisible(true)]
        void UnregisterEnrollmentEvent(EnrollmentEventHandler EnrollmentEvent);

        /// <summary>
        /// S'inscrire pour recevoir les événements liés à la qualité de l'empreinte en cours de capture.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="RegisterQualityEvent"]/*' />
        [ComVisible(true)]
        void RegisterQualityEvent(QualityEventHandler QualityEvent);

        /// <summary>
        /// Se désinscrire de l'événement lié à la qualité de l'empreinte en cours de capture.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="UnregisterQualityEvent"]/*' />
        [ComVisible(true)]
        void UnregisterQualityEvent(QualityEventHandler QualityEvent);

        /// <summary>
        /// S'inscrire pour recevoir les images lors de la capture.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="RegisterImageEvent"]/*' />
        [ComVisible(true)]
        void RegisterImageEvent(ImageEventHandler ImageEvent);

        /// <summary>
        /// Se désinscrire de l'événement lié aux images de la capture.
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="UnregisterImageEvent"]/*' />
        [ComVisible(true)]
        void UnregisterImageEvent(ImageEventHandler ImageEvent);

        /// <summary>
        /// Modification du niveau de sécurité
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="SetSecurityLevel"]/*' />
        [ComVisible(false)]
        [Obsolete("IEnrollmentDevice.SetEnrollmentSecurityLevel has been deprecated. Please investigate the use of IEnrollmentDevice2.SetSecurityLevel instead.")]
        void SetEnrollmentSecurityLevel(
            EnrollmentSecurityLevel i_EnrollmentSecurityLevel
        );

        /// <summary>
        /// Retourne le niveau de sécurité utilisé
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="GetSecurityLevel"]/*' />
        [ComVisible(false)]
        [Obsolete("IEnrollmentDevice.GetEnrollmentSecurityLevel has been deprecated. Please investigate the use of IEnrollmentDevice2.GetSecurityLevel instead.")]
        EnrollmentSecurityLevel GetEnrollmentSecurityLevel();

        /// <summary>
        /// Activation de la compatibilité "MEDIUM" <-> "HIGH" en Vérification.
        /// Par défaut, la vérificiation n'est pas autorisée avec une confiance différente
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="SetSecurityLevelCompatibility"]/*' />
        [ComVisible(false)]
        [Obsolete("IEnrollmentDevice.SetSecurityLevelCompatibility has been deprecated. Please investigate the use of IEnrollmentDevice2.SetSecurityLevel instead.")]
        void SetSecurityLevelCompatibility(int i_SecurityLevelCompatibility);

        /// <summary>
        /// Indique si les niveaux de sécurité sont compatibles
        /// </summary>
        [ComVisible(false)]
        [Obsolete("IEnrollmentDevice.GetSecurityLevelCompatibility has been deprecated. Please investigate the use of IEnrollmentDevice2.GetSecurityLevel instead.")]
        int GetSecurityLevelCompatibility();

        /// <summary>
        /// Retourne le seuil de qualité utilisé
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="GetQualityThreshold"]/*' />
        [ComVisible(false)]
        [Obsolete("IEnrollmentDevice.GetQualityThreshold has been deprecated. Please investigate the use of IEnrollmentDevice2.GetLiveQualityThreshold instead.")]
        int GetQualityThreshold();

        /// <summary>
        /// Modification du niveau de qualité utilisé en acquisition Live
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice"]/method[@name="SetQualityThreshold"]/*' />
        [ComVisible(true)]
        void SetLiveQualityThreshold(int i_LiveQualityThreshold);
    }

    /// <summary>
    /// Interface des IEnrollmentDevice évoluée
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice2"]/*' />
    [ComVisible(true),
    Guid("223769F8-87C3-4495-A6D0-A075EFB286D7")]
    public interface IEnrollmentDevice2 : IEnrollmentDevice
    {
        /// <summary>
        /// Modification du niveau de sécurité
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice2"]/method[@name="SetSecurityLevel"]/*' />
        [ComVisible(true)]
        [Obsolete("IEnrollmentDevice2.SetSecurityLevel has been deprecated. Please investigate the use of IEnrollmentDevice3.SetExtendedSecurityLevel instead.")]
        void SetSecurityLevel(
           SecurityLevel i_SecurityLevel
       );

        /// <summary>
        /// Modification du niveau de sécurité
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice2"]/method[@name="GetSecurityLevel"]/*' />
        [ComVisible(true)]
        [Obsolete("IEnrollmentDevice2.GetSecurityLevel has been deprecated. Please investigate the use of IEnrollmentDevice3.GetExtendedSecurityLevel instead.")]
        SecurityLevel GetSecurityLevel();

        /// <summary>
        /// Retourne le seuil de qualité utilisé
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice2"]/method[@name="GetLiveQualityThreshold"]/*' />
        [ComVisible(true)]
        int GetLiveQualityThreshold();
    }

    /// <summary>
    /// Interface des IEnrollmentDevice évolué avec CRITICAL
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice3"]/method[@name="IEnrollmentDevice3"]/*' />
    [ComVisible(true),
    Guid("2267E27E-656C-4575-AADF-07052AB13E75")]
    public interface IEnrollmentDevice3 : IEnrollmentDevice2
    {
        /// <summary>
        /// Modification du niveau de sécurité
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice3"]/method[@name="SetExtendedSecurityLevel"]/*' />
        [ComVisible(true)]
        void SetExtendedSecurityLevel(
           ExtendedSecurityLevel i_SecurityLevel
        );

        /// <summary>
        /// Modification du niveau de sécurité
        /// </summary>
        /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentDevice3"]/method[@name="GetExtendedSecurityLevel"]/*' />
        ExtendedSecurityLevel GetExtendedSecurityLevel();
    }

    /// <summary>
    /// Interface des IEnrollmentDevice avec comparaison à une liste de templates
    /// </summary>
    [ComVisible(true),
    Guid("D96B3922-3070-4A52-B7DA-D33C97FDD8D2")]
    public interface IEnrollmentDevice4 : IEnrollmentDevice3
    {
        /// <summary>
        /// Modification du format des templates de la liste de comparaison
        /// </summary>
        void SetMatchingTemplateListFormat(TemplateFormat i_TemplateFormat);

        /// <summary>
        /// Format des templates de la liste de comparaison
        /// </summary>
        TemplateFormat GetMatchingTemplateListFormat();

        /// <summary>
        /// Compare le template de référence à chaque template de la liste
        /// </summary>
        VerifyResult VerifyMatch(byte[] i_x_ReferenceTemplate, System.Collections.Generic.IList<byte[]> i_x_MatchingTemplates);
    }

    /// <summary>
    /// Interface des résultats de capture d'empreinte
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IEnrollmentResult"]/*' />
    [ComVisible(true),
     Guid("0FD96D1A-8EB8-4ac2-B3CB-199B871D4440")]
    public interface IEnrollmentResult
    {
        /// <summary>
        /// Code erreur en cas d'acquisition échouée
        /// </summary>
        [ComVisible(true)]
        ErrorCodes Status
        {
            // This holds an ErrorCodes value. IED_NO_ERROR is 0, and WARNING_BAD_QUALITY_ACCEPTED
            // (20) accompanies a template that was accepted despite low quality, so the template
            // field has to be read for that value too.
            get;
            set;
        }
        /// <summary>
        /// Template de l'empreinte
        /// </summary>
        [ComVisible(true)]
        byte[] Template
        {
            // The bytes are encoded in the format given by TemplateFormat on this same result.
            get;
            set;
        }
        /// <summary>
        /// Format du template
        /// </summary>
        [ComVisible(true)]
        TemplateFormat TemplateFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Indique si les templates sont compatibles
        /// </summary>
        [ComVisible(true)]
        bool IsAdvancedSecurityLevelsCompatible
        {
            // This replaces the obsolete byte SecurityLevelCompatibility below with a plain flag.
            get;
            set;
        }

        /// <summary>
        /// Indique si les templates sont compatibles
        /// </summary>
        [ComVisible(false)]
        [Obsolete("IEnrollmentResult.SecurityLevelCompatibility has been deprecated. Please investigate the use of IEnrollmentResult.IsAdvancedSecurityLevelsCompatible instead.")]
        byte SecurityLevelCompatibility
        {
            // This property is hidden from COM and obsolete. Only
            // IsAdvancedSecurityLevelsCompatible reaches COM clients.
            get;
            set;
        }
        /// <summary>
        /// Score de comparaison
        /// </summary>
        [ComVisible(true)]
        int MatchingScore
        {
            get;
            set;
        }
        /// <summary>
        /// Index dans le tableau des images de l'image utilisée pour le template
        /// </summary>
        [ComVisible(true)]
        int BestImageIndex
        {
            // This is a position in ImageList. It must lie between 0 and ImageList.Length - 1 to
            // be used as an index.
            get;
            set;
        }
        /// <summary>
        /// Tableau d'images
        /// </summary>
        [ComVisible(true)]
        ImageBuffer[] ImageList
        {
            // Each entry holds its own Width, Height and pixel buffer, and BestImageIndex refers
            // to this array.
            get;
            set;
        }
        /// <summary>
		/// Qualité du template
		/// </summary>
        [ComVisible(true)]
        byte TemplateQuality
        {
            // This is a byte, so the quality ranges from 0 to 255, the same type that
            // QualityEventHandler delivers during live capture.
            get;
            set;
        }


        /// <summary>
        /// Retourne le template au format RUBIS
        /// </summary>
        byte[] AdditionalFPTemplate
        {
            // This is a second template alongside Template. Its encoding is given by
            // AdditionalFPTemplateFormat and not by TemplateFormat.
            get;
            set;
        }

        /// <summary>
        /// Retourne le format du template RUBIS
        /// </summary>
        TemplateFormat AdditionalFPTemplateFormat
        {
            // This names the format of AdditionalFPTemplate only.
            get;
            set;
        }
    }

    /// <summary>
    /// Interface du résultat d'une vérification d'empreinte
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IVerifyResult"]/*' />
    [ComVisible(true),
     Guid("8719A08F-5F2B-42d0-8D8C-3F0A0C7650FF")]
    public interface IVerifyResult : IEnrollmentResult
    {
        /// <summary>
        /// Score de vérification
        /// </summary>
        [ComVisible(true)]
        int AuthenticationScore
        {
            // Verification results carry this score in addition to the MatchingScore inherited
            // from IEnrollmentResult. They are separate fields.
            get;
            set;
        }
    }


    /// <summary>
    /// Buffer d'empreinte pour le stockage des images pendant l'acquisition
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//interface[@name="IImageBuffer"]/*' />
    [ComVisible(true),
     Guid("AE1D04DB-AEFF-4000-BAB6-07F9A1EF146A")]
    public interface IImageBuffer
    {
        /// <summary>
        /// Nombre de colonnes de l'image
        /// </summary>
        [ComVisible(true)]
        int Width
        {
            // Width is the number of columns. It corresponds to NbColumn in ImageEventHandler.
            get;
            set;
        }
        /// <summary>
        /// Nombre de lignes de l'image
        /// </summary>
        [ComVisible(true)]
        int Height
        {
            // Height is the number of lines. It corresponds to NbLine in ImageEventHandler.
            get;
            set;
        }
        /// <summary>
        /// Buffer image
        /// </summary>
        [ComVisible(true)]
        byte[] Image
        {
            // These are the raw pixel bytes, laid out according to Width and Height above.
            get;
            set;
        }
    }


    /// <summary>
    /// Progress bar directions
    /// </summary>
    internal enum ProgressBarDirection
    {
        /// <summary>
        /// Vertical
        /// </summary>
        Vertical    = 1,
        /// <summary>
        /// Horizontal
        /// </summary>
        Horizontal  = 0
    }


    /// <summary>
    /// Progress styles
    /// </summary>
    internal enum ProgressStyle
    {
        /// <summary>
        /// Dashed
        /// </summary>
        Dashed  = 0,
        /// <summary>
        /// Solid
        /// </summary>
        Solid   = 1
    }


    /// <summary>
    /// Progress bar edges.
    /// </summary>
    internal enum ProgressBarEdge
    {
        /// <summary>
        /// None
        /// </summary>
        None        = 0,
        /// <summary>
        /// Rectangle
        /// </summary>
        Rectangle   = 1,
        /// <summary>
        /// Round corners
        /// </summary>
        Rounded     = 2
    }


    /// <summary>
    /// Progress bar caption types
    /// </summary>
    internal enum ProgressCaptionMode
    {
        /// <summary>
        /// No caption
        /// </summary>
        None    = 0,
        /// <summary>
        /// Progress bar caption based on Maximum
        /// </summary>
        Percent = 1,
        /// <summary>
        /// Progress bar caption based on Value
        /// </summary>
        Value   = 2,
        /// <summary>
        /// Custom progress bar caption
        /// </summary>
        Custom  = 3
    }


    /// <summary>
    /// Format de sortie du Template
    /// </summary>
    [ComVisible(true),
     Guid("1DF003E1-B0A0-4155-A67C-C0DC34E48BF7")]
    public enum TemplateFormat
    {
        /// <summary>
        /// Ralsalio template.
        /// </summary>
        CFV             = 0,
        /// <summary>
        /// Utilisation sur REEFLEX_LINUX_EMBEDDED
        /// </summary>
        PKMAT           = 1,
        /// <summary>
        /// Compression for PKMAT.
        /// </summary>
        PKCOMPV2        = 2,
        /// <summary>
        /// Ralsalio PK_ANSI_378 template in which all Ralsalio vendor block have been removed.
        /// </summary>
        ANSI_378        = 3,
        /// <summary>
        /// Ralsalio PK_ISO_19794_2_FMR template in which all Ralsalio vendor block have been removed.
        /// </summary>
        ISO_19794_2_FMR = 4,
        /// <summary>
        /// Ralsalio PK_ISO_19794_2_CARD template in which all Ralsalio vendor block have been removed. Card size encoded.
        /// </summary>
        ISO_19794_2_Card_Format_Normal_Size = 5,
        /// <summary>
        /// Ralsalio PK_ISO_19794_2_CARD template in which all Ralsalio vendor block have been removed. Normal size encoded.
        /// </summary>
        ISO_19794_2_Card_Format_Compact_Size = 6,

        /// <summary>
        /// Format mis à jour
        /// </summary>
        PK_FVP = 7,
        /// <summary>
        /// Utilisation sur REEFLEX_LINUX_EMBEDDED
        /// </summary>
        PKLITE = 8,

        /// <summary>
        /// Ralsalio template.
        /// </summary>
        PKMAT_NORM = 9,
        
        /// <summary>
        /// Compression for PKMAT.
        /// </summary>
        PKCOMPV2_NORM = 10


    }
    
    /// <summary>
    /// Enumeration des niveaux de sécurité (Obsolète).
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//enum[@name="SecurityLevel"]/*' />
    [ComVisible(true),
     Guid("ED895CBA-0DA8-4f0b-A0B4-0E4298BC61D8"),
     Obsolete("SecurityLevel has been deprecated. Please investigate the use of ExtendedSecurityLevel instead.")]
    public enum SecurityLevel : int
    {
        /// <summary>
        /// sécurité standard
        /// </summary>
        STANDARD = 0,
        /// <summary>
        /// sécurité moyenne
        /// </summary>
        MEDIUM = 512,
        /// <summary>
        /// sécurité élevée
        /// </summary>
        HIGH = 256
    }

    /// <summary>
    /// Enumeration des niveaux de sécurité supplémentaire (Obsolète).
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//enum[@name="EnrollmentSecurityLevel"]/*' />
    [Obsolete("EnrollmentSecurityLevel has been deprecated. Please investigate the use of SecurityLevel instead.")]
    public enum EnrollmentSecurityLevel : int
    {
        /// <summary>
        /// sécurité standard
        /// </summary>
        [Obsolete("EnrollmentSecurityLevel.STANDARD has been deprecated. Please investigate the use of SecurityLevel.STANDARD instead.")]
        STANDARD= 0,
        /// <summary>
        /// sécurité moyenne
        /// </summary>
        [Obsolete("EnrollmentSecurityLevel.MEDIUM has been deprecated. Please investigate the use of SecurityLevel.MEDIUM instead.")]
        MEDIUM = 512,
        /// <summary>
        /// sécurité élevée
        /// </summary>
        [Obsolete("EnrollmentSecurityLevel.HIGH has been deprecated. Please investigate the use of SecurityLevel.HIGH instead.")]
        HIGH = 256
    } 

    /// <summary>
    /// Enumeration des niveaux de sécurité.
    /// </summary>
    /// <include file='CsharpTypes_CyriRex.xml' path='//enum[@name="ExtendedSecurityLevel"]/*' />
    [ComVisible(true),
     Guid("01B26CC3-6289-4715-ADAC-00C433E32B8C")]
    public enum ExtendedSecurityLevel : int
    {
        /// <summary>
        /// sécurité standard
        /// </summary>
        STANDARD = 0,
        /// <summary>
        /// sécurité moyenne
        /// </summary>
        MEDIUM = 512,
        /// <summary>
        /// sécurité élevée
        /// </summary>
        HIGH = 256,
        /// <summary>
        /// sécurité critique
        /// </summary>
        CRITICAL = 1024
    }
}

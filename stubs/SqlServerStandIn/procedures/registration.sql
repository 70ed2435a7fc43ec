-- BSE client registration: customers, duplicate checks, client status, member import, FATCA.
-- A BSE customer: one row per registration of a member, its BSE client code (ClieCode), holders,
-- bank, KYC, registration and document status and the holders' signatures; the member's group
-- (GrouID); and every other value a registration or BSE client save sends, a column each named
-- as its parameter (@BSEClieCode is ClieCode, @Mobil is Mobile).
CREATE TABLE BSECustRegi (CustRegiID INTEGER PRIMARY KEY, ClieCode VARCHAR(20), MembID INT, GrouID INT, HoldID VARCHAR(2), TaxStatus VARCHAR(2),
    ClieApplName1 VARCHAR(70), ClieApplName2 VARCHAR(35), ClieApplName3 VARCHAR(35), CliePAN VARCHAR(10), Email VARCHAR(100), Mobile VARCHAR(10),
    BankName VARCHAR(40), AccNo VARCHAR(30), NEFTCode VARCHAR(11), IsKYCDone BIT, IsBSEOffline BIT, RegiStat INT, DocuStatus INT,
    CAMStatus VARCHAR(100), CAMSRemark VARCHAR(100), ClieAppl1Sign VARCHAR(8000), ClieAppl2Sign VARCHAR(8000), ClieAppl3Sign VARCHAR(8000),
    CreaDate DATETIME,
    OccuCode VARCHAR(2), ClieDOB VARCHAR(10), ClieGend VARCHAR(1), ClieFatherHusbend VARCHAR(35), Nominee VARCHAR(35),
    NomineeRela VARCHAR(20), GuardianPAN VARCHAR(10), DefaTDP VARCHAR(4), CDSLDPID VARCHAR(8), CDSLCLTID VARCHAR(16),
    NSDLDPID VARCHAR(8), NSDLCLTID VARCHAR(8), BankBranch VARCHAR(40), BankCity VARCHAR(35), Acctype VARCHAR(5),
    MCIRNO VARCHAR(9), CheqName VARCHAR(35), ClienAddr1 VARCHAR(40), ClienAddr2 VARCHAR(40), ClienAddr3 VARCHAR(40),
    ClienCity VARCHAR(35), ClienState VARCHAR(2), PinCode VARCHAR(6), Country VARCHAR(35), ResiPhone VARCHAR(15),
    ResiFax VARCHAR(15), OfficePhone VARCHAR(15), OfficeFax VARCHAR(15), ClienCommMode VARCHAR(1),
    DivPayMode VARCHAR(2), PAN2 VARCHAR(10), PAN3 VARCHAR(10), MAPINNo VARCHAR(16), ForiAddr1 VARCHAR(40),
    ForiAddr2 VARCHAR(40), ForiAddr3 VARCHAR(40), ForiCity VARCHAR(15), ForiPINCode VARCHAR(10), ForiState VARCHAR(35),
    ForiCoun VARCHAR(200), ForiResiPhone VARCHAR(15), ForiresiFax VARCHAR(15), ForiOffiPhone VARCHAR(15),
    ForiOfficeFax VARCHAR(15), IFAID INT, CreaBy INT, ModiBy INT, DBName VARCHAR(10), OccuName VARCHAR(100),
    ClieDOB2 VARCHAR(100), ClieDOB3 VARCHAR(100), Clie1nomiRelaText VARCHAR(100), Clie1StateText VARCHAR(100),
    Clie1StateForiText VARCHAR(100), Clie2KYC BIT, Clie3KYC BIT, IsFromOtherGroup BIT, BankDefault BIT,
    Acctype2 VARCHAR(5), AccNo2 VARCHAR(30), MCIRNO2 VARCHAR(9), NEFTCode2 VARCHAR(11), Bank2Default BIT,
    Acctype3 VARCHAR(5), AccNo3 VARCHAR(30), MCIRNO3 VARCHAR(9), NEFTCode3 VARCHAR(11), Bank3Default BIT,
    Acctype4 VARCHAR(5), AccNo4 VARCHAR(30), MCIRNO4 VARCHAR(9), NEFTCode4 VARCHAR(11), Bank4Default BIT,
    Acctype5 VARCHAR(5), AccNo5 VARCHAR(30), MCIRNO5 VARCHAR(9), NEFTCode5 VARCHAR(11), Bank5Default BIT,
    BankName2 VARCHAR(40), BankName3 VARCHAR(40), BankName4 VARCHAR(40), BankName5 VARCHAR(40), ClieType VARCHAR(2),
    Appl2MembID VARCHAR(20), Appl3MembID VARCHAR(20), GuarName2 VARCHAR(50), GuarPan2 VARCHAR(10),
    GuarName3 VARCHAR(50), GuarPan3 VARCHAR(10), BankBranch2 VARCHAR(50), BankBranch3 VARCHAR(50),
    BankBranch4 VARCHAR(50), BankBranch5 VARCHAR(50), PH_FirstName VARCHAR(75), PH_MiddleName VARCHAR(75),
    PH_LastName VARCHAR(75), SH_FirstName VARCHAR(75), SH_MiddleName VARCHAR(75), SH_LastName VARCHAR(75),
    TH_FirstName VARCHAR(75), TH_MiddleName VARCHAR(75), TH_LastName VARCHAR(75), GUD_MiddleName VARCHAR(75),
    GUD_LastName VARCHAR(75), GUD_DOB VARCHAR(75), PH_PAN_Exempt VARCHAR(75), SH_PAN_Exempt VARCHAR(75),
    TH_PAN_Exempt VARCHAR(75), GUD_PAN_Exempt VARCHAR(75), PH_PAN_ExemptCate VARCHAR(75), SH_PAN_ExemptCate VARCHAR(75),
    TH_PAN_ExemptCate VARCHAR(75), GUD_PAN_ExemptCate VARCHAR(75), PMS VARCHAR(75), NOMINEEMinorFlag1 VARCHAR(75),
    NOMINEEDOB1 VARCHAR(75), NOMINEEGuardian1 VARCHAR(75), NOMINEE2 VARCHAR(75), NOMINEERELATION2 VARCHAR(75),
    NOMINEEDOB2 VARCHAR(75), NOMINEEMinorFlag2 VARCHAR(75), NOMINEEGuardian2 VARCHAR(75), NOMINEE3 VARCHAR(75),
    NOMINEERELATION3 VARCHAR(75), NOMINEEDOB3 VARCHAR(75), NOMINEEMinorFlag3 VARCHAR(75), NOMINEEGuardian3 VARCHAR(75),
    PH_KYCType VARCHAR(75), SH_KYCType VARCHAR(75), TH_KYCType VARCHAR(75), PH_KRAExempNO VARCHAR(75),
    SH_KRAExempNO VARCHAR(75), TH_KRAExempNO VARCHAR(75), GH_KRAExempNO VARCHAR(75), AadhaarUpdated VARCHAR(75),
    LEI_No VARCHAR(75), LEIValidity VARCHAR(75), NOMINEEPerc1 DECIMAL(18,2), NOMINEEPerc2 DECIMAL(18,2),
    NOMINEEPerc3 DECIMAL(18,2), GD_KYCType VARCHAR(75), PH_KYCNo VARCHAR(75), SH_KYCNo VARCHAR(75),
    TH_KYCNo VARCHAR(75), GD_KYCNo VARCHAR(75), CMPB_idno VARCHAR(50), GUD_FirstName VARCHAR(75), newucc VARCHAR(50),
    Filler1 VARCHAR(2), Filler2 VARCHAR(2), ChequeName VARCHAR(75), Paperless_flag VARCHAR(75));
-- The documents of a registration.
CREATE TABLE BSECustRegiDocu (CustRegiDocuID INTEGER PRIMARY KEY, CustRegiID INT, CustDoc VARCHAR(150), CustType VARCHAR(2), DocType VARCHAR(2),
    Status VARCHAR(2));
-- A member's bank accounts as taken over from the member's BSE registrations (common database).
CREATE TABLE MembBankDeta (MembID INT, BankName VARCHAR(40), AccNo VARCHAR(30), NEFTCode VARCHAR(11));
-- BSE state codes by state id (VMGSys database).
CREATE TABLE BSEStateMapp (StateID INTEGER PRIMARY KEY, BSEStateCode VARCHAR(2));
-- FATCA declarations of members as sent to BSE, and BSE's answer.
CREATE TABLE BSEFatca (FatcaID INTEGER PRIMARY KEY, MembID INT, TaxStatID INT, PlacOfBirt VARCHAR(50), NetWortAson DATETIME, IncSlab INT,
    UBO_DOB DATETIME, RespMess VARCHAR(1000), StatusFlag INT, Status VARCHAR(1));
-- Member import (common database): the upload log entry of a new customer with the addresses,
-- mobile, email and remarks read for a new group.
CREATE TABLE NLCustomer (NLLogID INT, NLTypeID INT, ResiAddrID INT, OffiAddrID INT, Mobi VARCHAR(25), Emai VARCHAR(75), RemarksResi VARCHAR(100),
    RemarksOffi VARCHAR(100));
-- Investor groups and members (WEGroup, WEGroupMember, with the group code, head member,
-- communication address, first mobile, SMS flag and remarks, and a member's short name that
-- member import needs) are in site.sql; orders (PurchaseOrder) in orders.sql; NSE registrations
-- (NSE_CustRegi) in nse.sql.
GO
-- Registration. @CustRegi 0 (or NULL) saves a new customer and gives back its id; another id
-- saves over that customer. A BSE client code that another customer holds saves nothing and
-- gives back 0. The customer's group is that of the member (WEGroupMember).
CREATE PROCEDURE InsertCustdetails @CustRegi = NULL OUTPUT, @HoldID, @TaxStatus, @OccuCode, @Clieapplname1, @Clieapplname2,
    @Clieapplname3, @ClieDOB, @ClieGend, @ClieFatherHusbend, @CliePAN, @Nominee, @NomineeRela, @GuardianPAN, @DefaTDP,
    @CDSLDPID, @CDSLCLTID, @NSDLDPID, @NSDLCLTID, @BankName, @BankBranch, @BankCity, @Acctype, @AccNo, @MCIRNO,
    @NEFTCode, @CheqName, @ClienAddr1, @ClienAddr2, @ClienAddr3, @ClienCity, @ClienState, @PinCode, @Country,
    @ResiPhone, @ResiFax, @OfficePhone, @OfficeFax, @Email, @ClienCommMode, @DivPayMode, @PAN2, @PAN3, @MAPINNo,
    @ForiAddr1, @ForiAddr2, @ForiAddr3, @ForiCity, @ForiPINCode, @ForiState, @ForiCoun, @ForiResiPhone, @ForiresiFax,
    @ForiOffiPhone, @ForiOfficeFax, @Mobil, @MembId, @IFAID, @CreaBy, @ModiBy, @IsKYCDone, @DBName, @OccuName,
    @ClieDOB2, @ClieDOB3, @Clie1nomiRelaText, @Clie1StateText, @Clie1StateForiText, @Clie2KYC, @Clie3KYC, @IsBSEOffline,
    @BSEClieCode, @IsFromOtherGroup, @BankDefault, @Acctype2, @AccNo2, @MCIRNO2, @NEFTCode2, @Bank2Default, @Acctype3,
    @AccNo3, @MCIRNO3, @NEFTCode3, @Bank3Default, @Acctype4, @AccNo4, @MCIRNO4, @NEFTCode4, @Bank4Default, @Acctype5,
    @AccNo5, @MCIRNO5, @NEFTCode5, @Bank5Default, @BankName2, @BankName3, @BankName4, @BankName5, @ClieType,
    @Appl2MembID, @Appl3MembID, @GuarName2, @GuarPan2, @GuarName3, @GuarPan3, @BankBranch2, @BankBranch3, @BankBranch4,
    @BankBranch5, @ClieAppl1Sign, @ClieAppl2Sign, @ClieAppl3Sign AS
SET @Taken = (SELECT COUNT(*) FROM BSECustRegi WHERE ClieCode = NULLIF(@BSEClieCode, '') AND CustRegiID <> IFNULL(@CustRegi, 0));
SET @GrouID = (SELECT GrouID FROM WEGroupMember WHERE MembID = @MembId);
UPDATE BSECustRegi SET HoldID = @HoldID, TaxStatus = @TaxStatus, OccuCode = @OccuCode, ClieApplName1 = @Clieapplname1,
    ClieApplName2 = @Clieapplname2, ClieApplName3 = @Clieapplname3, ClieDOB = @ClieDOB, ClieGend = @ClieGend,
    ClieFatherHusbend = @ClieFatherHusbend, CliePAN = @CliePAN, Nominee = @Nominee, NomineeRela = @NomineeRela,
    GuardianPAN = @GuardianPAN, DefaTDP = @DefaTDP, CDSLDPID = @CDSLDPID, CDSLCLTID = @CDSLCLTID, NSDLDPID = @NSDLDPID,
    NSDLCLTID = @NSDLCLTID, BankName = @BankName, BankBranch = @BankBranch, BankCity = @BankCity, Acctype = @Acctype,
    AccNo = @AccNo, MCIRNO = @MCIRNO, NEFTCode = @NEFTCode, CheqName = @CheqName, ClienAddr1 = @ClienAddr1,
    ClienAddr2 = @ClienAddr2, ClienAddr3 = @ClienAddr3, ClienCity = @ClienCity, ClienState = @ClienState,
    PinCode = @PinCode, Country = @Country, ResiPhone = @ResiPhone, ResiFax = @ResiFax, OfficePhone = @OfficePhone,
    OfficeFax = @OfficeFax, Email = @Email, ClienCommMode = @ClienCommMode, DivPayMode = @DivPayMode, PAN2 = @PAN2,
    PAN3 = @PAN3, MAPINNo = @MAPINNo, ForiAddr1 = @ForiAddr1, ForiAddr2 = @ForiAddr2, ForiAddr3 = @ForiAddr3,
    ForiCity = @ForiCity, ForiPINCode = @ForiPINCode, ForiState = @ForiState, ForiCoun = @ForiCoun,
    ForiResiPhone = @ForiResiPhone, ForiresiFax = @ForiresiFax, ForiOffiPhone = @ForiOffiPhone,
    ForiOfficeFax = @ForiOfficeFax, Mobile = @Mobil, MembID = @MembId, GrouID = @GrouID, IFAID = @IFAID,
    CreaBy = @CreaBy, ModiBy = @ModiBy, IsKYCDone = @IsKYCDone, DBName = @DBName, OccuName = @OccuName,
    ClieDOB2 = @ClieDOB2, ClieDOB3 = @ClieDOB3, Clie1nomiRelaText = @Clie1nomiRelaText,
    Clie1StateText = @Clie1StateText, Clie1StateForiText = @Clie1StateForiText, Clie2KYC = @Clie2KYC,
    Clie3KYC = @Clie3KYC, IsBSEOffline = @IsBSEOffline, ClieCode = @BSEClieCode, IsFromOtherGroup = @IsFromOtherGroup,
    BankDefault = @BankDefault, Acctype2 = @Acctype2, AccNo2 = @AccNo2, MCIRNO2 = @MCIRNO2, NEFTCode2 = @NEFTCode2,
    Bank2Default = @Bank2Default, Acctype3 = @Acctype3, AccNo3 = @AccNo3, MCIRNO3 = @MCIRNO3, NEFTCode3 = @NEFTCode3,
    Bank3Default = @Bank3Default, Acctype4 = @Acctype4, AccNo4 = @AccNo4, MCIRNO4 = @MCIRNO4, NEFTCode4 = @NEFTCode4,
    Bank4Default = @Bank4Default, Acctype5 = @Acctype5, AccNo5 = @AccNo5, MCIRNO5 = @MCIRNO5, NEFTCode5 = @NEFTCode5,
    Bank5Default = @Bank5Default, BankName2 = @BankName2, BankName3 = @BankName3, BankName4 = @BankName4,
    BankName5 = @BankName5, ClieType = @ClieType, Appl2MembID = @Appl2MembID, Appl3MembID = @Appl3MembID,
    GuarName2 = @GuarName2, GuarPan2 = @GuarPan2, GuarName3 = @GuarName3, GuarPan3 = @GuarPan3,
    BankBranch2 = @BankBranch2, BankBranch3 = @BankBranch3, BankBranch4 = @BankBranch4, BankBranch5 = @BankBranch5,
    ClieAppl1Sign = @ClieAppl1Sign, ClieAppl2Sign = @ClieAppl2Sign, ClieAppl3Sign = @ClieAppl3Sign
WHERE CustRegiID = @CustRegi AND @Taken = 0;
INSERT INTO BSECustRegi (HoldID, TaxStatus, OccuCode, ClieApplName1, ClieApplName2, ClieApplName3, ClieDOB, ClieGend,
    ClieFatherHusbend, CliePAN, Nominee, NomineeRela, GuardianPAN, DefaTDP, CDSLDPID, CDSLCLTID, NSDLDPID, NSDLCLTID,
    BankName, BankBranch, BankCity, Acctype, AccNo, MCIRNO, NEFTCode, CheqName, ClienAddr1, ClienAddr2, ClienAddr3,
    ClienCity, ClienState, PinCode, Country, ResiPhone, ResiFax, OfficePhone, OfficeFax, Email, ClienCommMode,
    DivPayMode, PAN2, PAN3, MAPINNo, ForiAddr1, ForiAddr2, ForiAddr3, ForiCity, ForiPINCode, ForiState, ForiCoun,
    ForiResiPhone, ForiresiFax, ForiOffiPhone, ForiOfficeFax, Mobile, MembID, GrouID, IFAID, CreaBy, ModiBy, IsKYCDone,
    DBName, OccuName, ClieDOB2, ClieDOB3, Clie1nomiRelaText, Clie1StateText, Clie1StateForiText, Clie2KYC, Clie3KYC,
    IsBSEOffline, ClieCode, IsFromOtherGroup, BankDefault, Acctype2, AccNo2, MCIRNO2, NEFTCode2, Bank2Default, Acctype3,
    AccNo3, MCIRNO3, NEFTCode3, Bank3Default, Acctype4, AccNo4, MCIRNO4, NEFTCode4, Bank4Default, Acctype5, AccNo5,
    MCIRNO5, NEFTCode5, Bank5Default, BankName2, BankName3, BankName4, BankName5, ClieType, Appl2MembID, Appl3MembID,
    GuarName2, GuarPan2, GuarName3, GuarPan3, BankBranch2, BankBranch3, BankBranch4, BankBranch5, ClieAppl1Sign,
    ClieAppl2Sign, ClieAppl3Sign, CreaDate)
SELECT @HoldID, @TaxStatus, @OccuCode, @Clieapplname1, @Clieapplname2, @Clieapplname3, @ClieDOB, @ClieGend,
    @ClieFatherHusbend, @CliePAN, @Nominee, @NomineeRela, @GuardianPAN, @DefaTDP, @CDSLDPID, @CDSLCLTID, @NSDLDPID,
    @NSDLCLTID, @BankName, @BankBranch, @BankCity, @Acctype, @AccNo, @MCIRNO, @NEFTCode, @CheqName, @ClienAddr1,
    @ClienAddr2, @ClienAddr3, @ClienCity, @ClienState, @PinCode, @Country, @ResiPhone, @ResiFax, @OfficePhone,
    @OfficeFax, @Email, @ClienCommMode, @DivPayMode, @PAN2, @PAN3, @MAPINNo, @ForiAddr1, @ForiAddr2, @ForiAddr3,
    @ForiCity, @ForiPINCode, @ForiState, @ForiCoun, @ForiResiPhone, @ForiresiFax, @ForiOffiPhone, @ForiOfficeFax,
    @Mobil, @MembId, @GrouID, @IFAID, @CreaBy, @ModiBy, @IsKYCDone, @DBName, @OccuName, @ClieDOB2, @ClieDOB3,
    @Clie1nomiRelaText, @Clie1StateText, @Clie1StateForiText, @Clie2KYC, @Clie3KYC, @IsBSEOffline, @BSEClieCode,
    @IsFromOtherGroup, @BankDefault, @Acctype2, @AccNo2, @MCIRNO2, @NEFTCode2, @Bank2Default, @Acctype3, @AccNo3,
    @MCIRNO3, @NEFTCode3, @Bank3Default, @Acctype4, @AccNo4, @MCIRNO4, @NEFTCode4, @Bank4Default, @Acctype5, @AccNo5,
    @MCIRNO5, @NEFTCode5, @Bank5Default, @BankName2, @BankName3, @BankName4, @BankName5, @ClieType, @Appl2MembID,
    @Appl3MembID, @GuarName2, @GuarPan2, @GuarName3, @GuarPan3, @BankBranch2, @BankBranch3, @BankBranch4, @BankBranch5,
    @ClieAppl1Sign, @ClieAppl2Sign, @ClieAppl3Sign, strftime('%Y-%m-%d %H:%M:%S', 'now')
WHERE IFNULL(@CustRegi, 0) = 0 AND @Taken = 0;
SET @CustRegi = CASE WHEN @Taken > 0 THEN 0 WHEN IFNULL(@CustRegi, 0) = 0 THEN last_insert_rowid()
    ELSE (SELECT CustRegiID FROM BSECustRegi WHERE CustRegiID = @CustRegi) END;
GO
CREATE PROCEDURE InsertCustdetailsNew @CustRegi = NULL OUTPUT, @HoldID, @TaxStatus, @OccuCode, @Clieapplname1, @Clieapplname2,
    @Clieapplname3, @ClieDOB, @ClieGend, @ClieFatherHusbend, @CliePAN, @Nominee, @NomineeRela, @GuardianPAN, @DefaTDP,
    @CDSLDPID, @CDSLCLTID, @NSDLDPID, @NSDLCLTID, @BankName, @BankBranch, @BankCity, @Acctype, @AccNo, @MCIRNO,
    @NEFTCode, @CheqName, @ClienAddr1, @ClienAddr2, @ClienAddr3, @ClienCity, @ClienState, @PinCode, @Country,
    @ResiPhone, @ResiFax, @OfficePhone, @OfficeFax, @Email, @ClienCommMode, @DivPayMode, @PAN2, @PAN3, @MAPINNo,
    @ForiAddr1, @ForiAddr2, @ForiAddr3, @ForiCity, @ForiPINCode, @ForiState, @ForiCoun, @ForiResiPhone, @ForiresiFax,
    @ForiOffiPhone, @ForiOfficeFax, @Mobil, @MembId, @IFAID, @CreaBy, @ModiBy, @IsKYCDone, @DBName, @OccuName,
    @ClieDOB2, @ClieDOB3, @Clie1nomiRelaText, @Clie1StateText, @Clie1StateForiText, @Clie2KYC, @Clie3KYC, @IsBSEOffline,
    @BSEClieCode, @IsFromOtherGroup, @BankDefault, @Acctype2, @AccNo2, @MCIRNO2, @NEFTCode2, @Bank2Default, @Acctype3,
    @AccNo3, @MCIRNO3, @NEFTCode3, @Bank3Default, @Acctype4, @AccNo4, @MCIRNO4, @NEFTCode4, @Bank4Default, @Acctype5,
    @AccNo5, @MCIRNO5, @NEFTCode5, @Bank5Default, @BankName2, @BankName3, @BankName4, @BankName5, @ClieType,
    @Appl2MembID, @Appl3MembID, @GuarName2, @GuarPan2, @GuarName3, @GuarPan3, @BankBranch2, @BankBranch3, @BankBranch4,
    @BankBranch5, @ClieAppl1Sign, @ClieAppl2Sign, @ClieAppl3Sign, @PH_FirstName, @PH_MiddleName, @PH_LastName,
    @SH_FirstName, @SH_MiddleName, @SH_LastName, @TH_FirstName, @TH_MiddleName, @TH_LastName, @GUD_MiddleName,
    @GUD_LastName, @GUD_DOB, @PH_PAN_Exempt, @SH_PAN_Exempt, @TH_PAN_Exempt, @GUD_PAN_Exempt, @PH_PAN_ExemptCate,
    @SH_PAN_ExemptCate, @TH_PAN_ExemptCate, @GUD_PAN_ExemptCate, @PMS, @NOMINEEMinorFlag1, @NOMINEEDOB1,
    @NOMINEEGuardian1, @NOMINEE2, @NOMINEERELATION2, @NOMINEEDOB2, @NOMINEEMinorFlag2, @NOMINEEGuardian2, @NOMINEE3,
    @NOMINEERELATION3, @NOMINEEDOB3, @NOMINEEMinorFlag3, @NOMINEEGuardian3, @PH_KYCType, @SH_KYCType, @TH_KYCType,
    @PH_KRAExempNO, @SH_KRAExempNO, @TH_KRAExempNO, @GH_KRAExempNO, @AadhaarUpdated, @LEI_No, @LEIValidity,
    @NOMINEEPerc1, @NOMINEEPerc2, @NOMINEEPerc3, @GD_KYCType, @PH_KYCNo, @SH_KYCNo, @TH_KYCNo, @GD_KYCNo, @CMPB_idno,
    @GUD_FirstName, @newucc, @Filler1, @Filler2 AS
SET @Taken = (SELECT COUNT(*) FROM BSECustRegi WHERE ClieCode = NULLIF(@BSEClieCode, '') AND CustRegiID <> IFNULL(@CustRegi, 0));
SET @GrouID = (SELECT GrouID FROM WEGroupMember WHERE MembID = @MembId);
UPDATE BSECustRegi SET HoldID = @HoldID, TaxStatus = @TaxStatus, OccuCode = @OccuCode, ClieApplName1 = @Clieapplname1,
    ClieApplName2 = @Clieapplname2, ClieApplName3 = @Clieapplname3, ClieDOB = @ClieDOB, ClieGend = @ClieGend,
    ClieFatherHusbend = @ClieFatherHusbend, CliePAN = @CliePAN, Nominee = @Nominee, NomineeRela = @NomineeRela,
    GuardianPAN = @GuardianPAN, DefaTDP = @DefaTDP, CDSLDPID = @CDSLDPID, CDSLCLTID = @CDSLCLTID, NSDLDPID = @NSDLDPID,
    NSDLCLTID = @NSDLCLTID, BankName = @BankName, BankBranch = @BankBranch, BankCity = @BankCity, Acctype = @Acctype,
    AccNo = @AccNo, MCIRNO = @MCIRNO, NEFTCode = @NEFTCode, CheqName = @CheqName, ClienAddr1 = @ClienAddr1,
    ClienAddr2 = @ClienAddr2, ClienAddr3 = @ClienAddr3, ClienCity = @ClienCity, ClienState = @ClienState,
    PinCode = @PinCode, Country = @Country, ResiPhone = @ResiPhone, ResiFax = @ResiFax, OfficePhone = @OfficePhone,
    OfficeFax = @OfficeFax, Email = @Email, ClienCommMode = @ClienCommMode, DivPayMode = @DivPayMode, PAN2 = @PAN2,
    PAN3 = @PAN3, MAPINNo = @MAPINNo, ForiAddr1 = @ForiAddr1, ForiAddr2 = @ForiAddr2, ForiAddr3 = @ForiAddr3,
    ForiCity = @ForiCity, ForiPINCode = @ForiPINCode, ForiState = @ForiState, ForiCoun = @ForiCoun,
    ForiResiPhone = @ForiResiPhone, ForiresiFax = @ForiresiFax, ForiOffiPhone = @ForiOffiPhone,
    ForiOfficeFax = @ForiOfficeFax, Mobile = @Mobil, MembID = @MembId, GrouID = @GrouID, IFAID = @IFAID,
    CreaBy = @CreaBy, ModiBy = @ModiBy, IsKYCDone = @IsKYCDone, DBName = @DBName, OccuName = @OccuName,
    ClieDOB2 = @ClieDOB2, ClieDOB3 = @ClieDOB3, Clie1nomiRelaText = @Clie1nomiRelaText,
    Clie1StateText = @Clie1StateText, Clie1StateForiText = @Clie1StateForiText, Clie2KYC = @Clie2KYC,
    Clie3KYC = @Clie3KYC, IsBSEOffline = @IsBSEOffline, ClieCode = @BSEClieCode, IsFromOtherGroup = @IsFromOtherGroup,
    BankDefault = @BankDefault, Acctype2 = @Acctype2, AccNo2 = @AccNo2, MCIRNO2 = @MCIRNO2, NEFTCode2 = @NEFTCode2,
    Bank2Default = @Bank2Default, Acctype3 = @Acctype3, AccNo3 = @AccNo3, MCIRNO3 = @MCIRNO3, NEFTCode3 = @NEFTCode3,
    Bank3Default = @Bank3Default, Acctype4 = @Acctype4, AccNo4 = @AccNo4, MCIRNO4 = @MCIRNO4, NEFTCode4 = @NEFTCode4,
    Bank4Default = @Bank4Default, Acctype5 = @Acctype5, AccNo5 = @AccNo5, MCIRNO5 = @MCIRNO5, NEFTCode5 = @NEFTCode5,
    Bank5Default = @Bank5Default, BankName2 = @BankName2, BankName3 = @BankName3, BankName4 = @BankName4,
    BankName5 = @BankName5, ClieType = @ClieType, Appl2MembID = @Appl2MembID, Appl3MembID = @Appl3MembID,
    GuarName2 = @GuarName2, GuarPan2 = @GuarPan2, GuarName3 = @GuarName3, GuarPan3 = @GuarPan3,
    BankBranch2 = @BankBranch2, BankBranch3 = @BankBranch3, BankBranch4 = @BankBranch4, BankBranch5 = @BankBranch5,
    ClieAppl1Sign = @ClieAppl1Sign, ClieAppl2Sign = @ClieAppl2Sign, ClieAppl3Sign = @ClieAppl3Sign,
    PH_FirstName = @PH_FirstName, PH_MiddleName = @PH_MiddleName, PH_LastName = @PH_LastName,
    SH_FirstName = @SH_FirstName, SH_MiddleName = @SH_MiddleName, SH_LastName = @SH_LastName,
    TH_FirstName = @TH_FirstName, TH_MiddleName = @TH_MiddleName, TH_LastName = @TH_LastName,
    GUD_MiddleName = @GUD_MiddleName, GUD_LastName = @GUD_LastName, GUD_DOB = @GUD_DOB, PH_PAN_Exempt = @PH_PAN_Exempt,
    SH_PAN_Exempt = @SH_PAN_Exempt, TH_PAN_Exempt = @TH_PAN_Exempt, GUD_PAN_Exempt = @GUD_PAN_Exempt,
    PH_PAN_ExemptCate = @PH_PAN_ExemptCate, SH_PAN_ExemptCate = @SH_PAN_ExemptCate,
    TH_PAN_ExemptCate = @TH_PAN_ExemptCate, GUD_PAN_ExemptCate = @GUD_PAN_ExemptCate, PMS = @PMS,
    NOMINEEMinorFlag1 = @NOMINEEMinorFlag1, NOMINEEDOB1 = @NOMINEEDOB1, NOMINEEGuardian1 = @NOMINEEGuardian1,
    NOMINEE2 = @NOMINEE2, NOMINEERELATION2 = @NOMINEERELATION2, NOMINEEDOB2 = @NOMINEEDOB2,
    NOMINEEMinorFlag2 = @NOMINEEMinorFlag2, NOMINEEGuardian2 = @NOMINEEGuardian2, NOMINEE3 = @NOMINEE3,
    NOMINEERELATION3 = @NOMINEERELATION3, NOMINEEDOB3 = @NOMINEEDOB3, NOMINEEMinorFlag3 = @NOMINEEMinorFlag3,
    NOMINEEGuardian3 = @NOMINEEGuardian3, PH_KYCType = @PH_KYCType, SH_KYCType = @SH_KYCType, TH_KYCType = @TH_KYCType,
    PH_KRAExempNO = @PH_KRAExempNO, SH_KRAExempNO = @SH_KRAExempNO, TH_KRAExempNO = @TH_KRAExempNO,
    GH_KRAExempNO = @GH_KRAExempNO, AadhaarUpdated = @AadhaarUpdated, LEI_No = @LEI_No, LEIValidity = @LEIValidity,
    NOMINEEPerc1 = @NOMINEEPerc1, NOMINEEPerc2 = @NOMINEEPerc2, NOMINEEPerc3 = @NOMINEEPerc3, GD_KYCType = @GD_KYCType,
    PH_KYCNo = @PH_KYCNo, SH_KYCNo = @SH_KYCNo, TH_KYCNo = @TH_KYCNo, GD_KYCNo = @GD_KYCNo, CMPB_idno = @CMPB_idno,
    GUD_FirstName = @GUD_FirstName, newucc = @newucc, Filler1 = @Filler1, Filler2 = @Filler2
WHERE CustRegiID = @CustRegi AND @Taken = 0;
INSERT INTO BSECustRegi (HoldID, TaxStatus, OccuCode, ClieApplName1, ClieApplName2, ClieApplName3, ClieDOB, ClieGend,
    ClieFatherHusbend, CliePAN, Nominee, NomineeRela, GuardianPAN, DefaTDP, CDSLDPID, CDSLCLTID, NSDLDPID, NSDLCLTID,
    BankName, BankBranch, BankCity, Acctype, AccNo, MCIRNO, NEFTCode, CheqName, ClienAddr1, ClienAddr2, ClienAddr3,
    ClienCity, ClienState, PinCode, Country, ResiPhone, ResiFax, OfficePhone, OfficeFax, Email, ClienCommMode,
    DivPayMode, PAN2, PAN3, MAPINNo, ForiAddr1, ForiAddr2, ForiAddr3, ForiCity, ForiPINCode, ForiState, ForiCoun,
    ForiResiPhone, ForiresiFax, ForiOffiPhone, ForiOfficeFax, Mobile, MembID, GrouID, IFAID, CreaBy, ModiBy, IsKYCDone,
    DBName, OccuName, ClieDOB2, ClieDOB3, Clie1nomiRelaText, Clie1StateText, Clie1StateForiText, Clie2KYC, Clie3KYC,
    IsBSEOffline, ClieCode, IsFromOtherGroup, BankDefault, Acctype2, AccNo2, MCIRNO2, NEFTCode2, Bank2Default, Acctype3,
    AccNo3, MCIRNO3, NEFTCode3, Bank3Default, Acctype4, AccNo4, MCIRNO4, NEFTCode4, Bank4Default, Acctype5, AccNo5,
    MCIRNO5, NEFTCode5, Bank5Default, BankName2, BankName3, BankName4, BankName5, ClieType, Appl2MembID, Appl3MembID,
    GuarName2, GuarPan2, GuarName3, GuarPan3, BankBranch2, BankBranch3, BankBranch4, BankBranch5, ClieAppl1Sign,
    ClieAppl2Sign, ClieAppl3Sign, PH_FirstName, PH_MiddleName, PH_LastName, SH_FirstName, SH_MiddleName, SH_LastName,
    TH_FirstName, TH_MiddleName, TH_LastName, GUD_MiddleName, GUD_LastName, GUD_DOB, PH_PAN_Exempt, SH_PAN_Exempt,
    TH_PAN_Exempt, GUD_PAN_Exempt, PH_PAN_ExemptCate, SH_PAN_ExemptCate, TH_PAN_ExemptCate, GUD_PAN_ExemptCate, PMS,
    NOMINEEMinorFlag1, NOMINEEDOB1, NOMINEEGuardian1, NOMINEE2, NOMINEERELATION2, NOMINEEDOB2, NOMINEEMinorFlag2,
    NOMINEEGuardian2, NOMINEE3, NOMINEERELATION3, NOMINEEDOB3, NOMINEEMinorFlag3, NOMINEEGuardian3, PH_KYCType,
    SH_KYCType, TH_KYCType, PH_KRAExempNO, SH_KRAExempNO, TH_KRAExempNO, GH_KRAExempNO, AadhaarUpdated, LEI_No,
    LEIValidity, NOMINEEPerc1, NOMINEEPerc2, NOMINEEPerc3, GD_KYCType, PH_KYCNo, SH_KYCNo, TH_KYCNo, GD_KYCNo,
    CMPB_idno, GUD_FirstName, newucc, Filler1, Filler2, CreaDate)
SELECT @HoldID, @TaxStatus, @OccuCode, @Clieapplname1, @Clieapplname2, @Clieapplname3, @ClieDOB, @ClieGend,
    @ClieFatherHusbend, @CliePAN, @Nominee, @NomineeRela, @GuardianPAN, @DefaTDP, @CDSLDPID, @CDSLCLTID, @NSDLDPID,
    @NSDLCLTID, @BankName, @BankBranch, @BankCity, @Acctype, @AccNo, @MCIRNO, @NEFTCode, @CheqName, @ClienAddr1,
    @ClienAddr2, @ClienAddr3, @ClienCity, @ClienState, @PinCode, @Country, @ResiPhone, @ResiFax, @OfficePhone,
    @OfficeFax, @Email, @ClienCommMode, @DivPayMode, @PAN2, @PAN3, @MAPINNo, @ForiAddr1, @ForiAddr2, @ForiAddr3,
    @ForiCity, @ForiPINCode, @ForiState, @ForiCoun, @ForiResiPhone, @ForiresiFax, @ForiOffiPhone, @ForiOfficeFax,
    @Mobil, @MembId, @GrouID, @IFAID, @CreaBy, @ModiBy, @IsKYCDone, @DBName, @OccuName, @ClieDOB2, @ClieDOB3,
    @Clie1nomiRelaText, @Clie1StateText, @Clie1StateForiText, @Clie2KYC, @Clie3KYC, @IsBSEOffline, @BSEClieCode,
    @IsFromOtherGroup, @BankDefault, @Acctype2, @AccNo2, @MCIRNO2, @NEFTCode2, @Bank2Default, @Acctype3, @AccNo3,
    @MCIRNO3, @NEFTCode3, @Bank3Default, @Acctype4, @AccNo4, @MCIRNO4, @NEFTCode4, @Bank4Default, @Acctype5, @AccNo5,
    @MCIRNO5, @NEFTCode5, @Bank5Default, @BankName2, @BankName3, @BankName4, @BankName5, @ClieType, @Appl2MembID,
    @Appl3MembID, @GuarName2, @GuarPan2, @GuarName3, @GuarPan3, @BankBranch2, @BankBranch3, @BankBranch4, @BankBranch5,
    @ClieAppl1Sign, @ClieAppl2Sign, @ClieAppl3Sign, @PH_FirstName, @PH_MiddleName, @PH_LastName, @SH_FirstName,
    @SH_MiddleName, @SH_LastName, @TH_FirstName, @TH_MiddleName, @TH_LastName, @GUD_MiddleName, @GUD_LastName, @GUD_DOB,
    @PH_PAN_Exempt, @SH_PAN_Exempt, @TH_PAN_Exempt, @GUD_PAN_Exempt, @PH_PAN_ExemptCate, @SH_PAN_ExemptCate,
    @TH_PAN_ExemptCate, @GUD_PAN_ExemptCate, @PMS, @NOMINEEMinorFlag1, @NOMINEEDOB1, @NOMINEEGuardian1, @NOMINEE2,
    @NOMINEERELATION2, @NOMINEEDOB2, @NOMINEEMinorFlag2, @NOMINEEGuardian2, @NOMINEE3, @NOMINEERELATION3, @NOMINEEDOB3,
    @NOMINEEMinorFlag3, @NOMINEEGuardian3, @PH_KYCType, @SH_KYCType, @TH_KYCType, @PH_KRAExempNO, @SH_KRAExempNO,
    @TH_KRAExempNO, @GH_KRAExempNO, @AadhaarUpdated, @LEI_No, @LEIValidity, @NOMINEEPerc1, @NOMINEEPerc2, @NOMINEEPerc3,
    @GD_KYCType, @PH_KYCNo, @SH_KYCNo, @TH_KYCNo, @GD_KYCNo, @CMPB_idno, @GUD_FirstName, @newucc, @Filler1, @Filler2,
    strftime('%Y-%m-%d %H:%M:%S', 'now')
WHERE IFNULL(@CustRegi, 0) = 0 AND @Taken = 0;
SET @CustRegi = CASE WHEN @Taken > 0 THEN 0 WHEN IFNULL(@CustRegi, 0) = 0 THEN last_insert_rowid()
    ELSE (SELECT CustRegiID FROM BSECustRegi WHERE CustRegiID = @CustRegi) END;
GO
-- A document of a registration: @CustRegiDocuID 0 adds it, another id saves over that document.
CREATE PROCEDURE InsertDocumentsdetails @CustRegiDocuID, @CustRegiID, @CustDoc, @CustType, @DocType, @Status, @CustRegi AS
UPDATE BSECustRegiDocu SET CustRegiID = @CustRegiID, CustDoc = @CustDoc, CustType = @CustType, DocType = @DocType, Status = @Status
WHERE CustRegiDocuID = @CustRegiDocuID;
INSERT INTO BSECustRegiDocu (CustRegiID, CustDoc, CustType, DocType, Status)
SELECT @CustRegiID, @CustDoc, @CustType, @DocType, @Status WHERE @CustRegiDocuID = 0;
GO
-- The member's bank accounts become those of the member's BSE registrations.
CREATE PROCEDURE spUpdateBankDetailsFromBSE @membID, @ECRWealth AS
DELETE FROM MembBankDeta WHERE MembID = @membID;
INSERT INTO MembBankDeta (MembID, BankName, AccNo, NEFTCode)
SELECT MembID, BankName, AccNo, NEFTCode FROM BSECustRegi WHERE MembID = @membID AND IFNULL(AccNo, '') <> '' ORDER BY CustRegiID;
GO
CREATE PROCEDURE spGetRegistredCustomerByRegiID @RegiID AS
SELECT * FROM BSECustRegi WHERE CustRegiID = @RegiID;
SELECT CustRegiDocuID, CustDoc, CustType, DocType, Status FROM BSECustRegiDocu WHERE CustRegiID = @RegiID ORDER BY CustRegiDocuID;
GO
CREATE PROCEDURE spGetRegistredCustomerByRegiIDNew @RegiID AS
SELECT * FROM BSECustRegi WHERE CustRegiID = @RegiID;
SELECT CustRegiDocuID, CustDoc, CustType, DocType, Status FROM BSECustRegiDocu WHERE CustRegiID = @RegiID ORDER BY CustRegiDocuID;
GO
-- @Type comes only from a caller's table that has a Type column; it is not kept.
CREATE PROCEDURE spUpdateBSECustDocument @CustRegiID, @CustDoc, @Status, @CustRegiDocuID, @Type = NULL AS
UPDATE BSECustRegiDocu SET CustDoc = @CustDoc, Status = @Status WHERE CustRegiDocuID = @CustRegiDocuID AND CustRegiID = @CustRegiID;
GO
-- Deletes a BSE registration with its documents by @RegiID, or an NSE registration by @NSEIIN.
CREATE PROCEDURE spDeleteRegistredCustomerByRegiID @RegiID = NULL, @NSEIIN = NULL AS
DELETE FROM BSECustRegiDocu WHERE CustRegiID = @RegiID;
DELETE FROM BSECustRegi WHERE CustRegiID = @RegiID;
DELETE FROM NSE_CustRegi WHERE NSEIIN = @NSEIIN;
GO
-- Pending registrations: those BSE has not registered yet (no status or 0).
CREATE PROCEDURE spGetBSERegistrationPendingData AS
SELECT CustRegiID, ClieCode, MembID, ClieApplName1, CliePAN FROM BSECustRegi WHERE IFNULL(RegiStat, 0) = 0 ORDER BY CustRegiID;
GO
-- The data BSE registers a pending customer with, when the customer is mapped to the login
-- (BSECustLogiDetaMap) it goes through.
CREATE PROCEDURE spGetBSECustDataForService @CustRegiID, @LogiDetaID AS
SELECT * FROM BSECustRegi WHERE CustRegiID = @CustRegiID AND IFNULL(RegiStat, 0) = 0
    AND CustRegiID IN (SELECT CustRegiID FROM BSECustLogiDetaMap WHERE LogiDetaID = @LogiDetaID);
GO
CREATE PROCEDURE spGetBSECustDataForServiceNew @CustRegiID, @LogiDetaID AS
SELECT * FROM BSECustRegi WHERE CustRegiID = @CustRegiID AND IFNULL(RegiStat, 0) = 0
    AND CustRegiID IN (SELECT CustRegiID FROM BSECustLogiDetaMap WHERE LogiDetaID = @LogiDetaID);
GO
CREATE PROCEDURE spGetBSECustDataForServiceUsingMembID @MembID AS
SELECT CustRegiID, ClieCode, HoldID, TaxStatus, ClieApplName1, ClieApplName2, ClieApplName3, CliePAN, Email, Mobile, BankName, AccNo, NEFTCode
FROM BSECustRegi WHERE MembID = @MembID AND IFNULL(RegiStat, 0) = 0 ORDER BY CustRegiID;
GO
-- Page @StartPage (of @PageSize rows) of the customers with registration status @Regitype saved
-- from @FromDate to @Todate (dates as 'yyyy-MM-dd').
CREATE PROCEDURE Usp_GetRegisterCustDataForBSE @Regitype, @StartPage, @PageSize, @ExportType, @FromDate, @Todate AS
SELECT CustRegiID, ClieCode, ClieApplName1, CliePAN, CreaDate FROM (
    SELECT CustRegiID, ClieCode, ClieApplName1, CliePAN, CreaDate, ROW_NUMBER() OVER (ORDER BY CustRegiID) AS RowNo FROM BSECustRegi
    WHERE IFNULL(RegiStat, 0) = @Regitype AND substr(CreaDate, 1, 10) BETWEEN @FromDate AND @Todate)
WHERE RowNo > (@StartPage - 1) * @PageSize AND RowNo <= @StartPage * @PageSize ORDER BY RowNo;
GO
CREATE PROCEDURE EditupdateSign @clientcode, @sign1, @sign2 = NULL, @sign3 = NULL AS
UPDATE BSECustRegi SET ClieAppl1Sign = @sign1, ClieAppl2Sign = @sign2, ClieAppl3Sign = @sign3 WHERE ClieCode = @clientcode;
GO
-- Duplicate checks.
-- Registrations of other members with this PAN.
CREATE PROCEDURE spCheckDuplicatePanNo @PanNo, @MembID AS
SELECT COUNT(*) FROM BSECustRegi WHERE CliePAN = @PanNo AND MembID <> @MembID;
GO
CREATE PROCEDURE spCheckDuplicateCust @MembID AS
SELECT CustRegiID, ClieCode, HoldID, TaxStatus, ClieApplName2, ClieApplName3 FROM BSECustRegi WHERE MembID = @MembID ORDER BY CustRegiID;
GO
CREATE PROCEDURE spCheckDuplicateBSEClientCode @BSEClieCode AS
SELECT COUNT(*) FROM BSECustRegi WHERE ClieCode = @BSEClieCode;
GO
-- 1 when the member has a registration with this holding, tax status and joint holders, else 0.
CREATE PROCEDURE spCheckDuplicateHoldingPattern @HoldID, @TaxStatus, @MembID, @ClieApplName2 = NULL, @ClieApplName3 = NULL, @Exist = NULL OUTPUT AS
SET @Exist = EXISTS (SELECT 1 FROM BSECustRegi WHERE MembID = @MembID AND HoldID = @HoldID AND TaxStatus = @TaxStatus
    AND IFNULL(ClieApplName2, '') = IFNULL(@ClieApplName2, '') AND IFNULL(ClieApplName3, '') = IFNULL(@ClieApplName3, ''));
GO
-- BSE client save, as registration: @CustRegi 0 saves a new customer, another id saves over it,
-- a BSE client code another customer holds saves nothing and gives back 0; the group is the
-- member's.
CREATE PROCEDURE spSaveBSEClientDetails @CustRegi = NULL OUTPUT, @HoldID, @TaxStatus, @OccuCode, @Clieapplname1,
    @Clieapplname2, @Clieapplname3, @ClieDOB, @ClieGend, @ClieFatherHusbend, @CliePAN, @Nominee, @NomineeRela,
    @GuardianPAN, @DefaTDP, @CDSLDPID, @CDSLCLTID, @NSDLDPID, @NSDLCLTID, @BankName, @BankBranch, @BankCity, @Acctype,
    @AccNo, @MCIRNO, @NEFTCode, @CheqName, @ClienAddr1, @ClienAddr2, @ClienAddr3, @ClienCity, @ClienState, @PinCode,
    @Country, @ResiPhone, @ResiFax, @OfficePhone, @OfficeFax, @Email, @ClienCommMode, @DivPayMode, @PAN2, @PAN3,
    @MAPINNo, @ForiAddr1, @ForiAddr2, @ForiAddr3, @ForiCity, @ForiPINCode, @ForiState, @ForiCoun, @ForiResiPhone,
    @ForiresiFax, @ForiOffiPhone, @ForiOfficeFax, @Mobil, @MembId, @IFAID, @CreaBy, @ModiBy, @IsKYCDone, @DBName,
    @OccuName, @ClieDOB2, @ClieDOB3, @Clie1nomiRelaText, @Clie1StateText, @Clie1StateForiText, @Clie2KYC, @Clie3KYC,
    @IsBSEOffline, @BSEClieCode, @IsFromOtherGroup, @BankDefault, @Acctype2, @AccNo2, @MCIRNO2, @NEFTCode2,
    @Bank2Default, @Acctype3, @AccNo3, @MCIRNO3, @NEFTCode3, @Bank3Default, @Acctype4, @AccNo4, @MCIRNO4, @NEFTCode4,
    @Bank4Default, @Acctype5, @AccNo5, @MCIRNO5, @NEFTCode5, @Bank5Default, @BankName2, @BankName3, @BankName4,
    @BankName5, @ClieType AS
SET @Taken = (SELECT COUNT(*) FROM BSECustRegi WHERE ClieCode = NULLIF(@BSEClieCode, '') AND CustRegiID <> IFNULL(@CustRegi, 0));
SET @GrouID = (SELECT GrouID FROM WEGroupMember WHERE MembID = @MembId);
UPDATE BSECustRegi SET HoldID = @HoldID, TaxStatus = @TaxStatus, OccuCode = @OccuCode, ClieApplName1 = @Clieapplname1,
    ClieApplName2 = @Clieapplname2, ClieApplName3 = @Clieapplname3, ClieDOB = @ClieDOB, ClieGend = @ClieGend,
    ClieFatherHusbend = @ClieFatherHusbend, CliePAN = @CliePAN, Nominee = @Nominee, NomineeRela = @NomineeRela,
    GuardianPAN = @GuardianPAN, DefaTDP = @DefaTDP, CDSLDPID = @CDSLDPID, CDSLCLTID = @CDSLCLTID, NSDLDPID = @NSDLDPID,
    NSDLCLTID = @NSDLCLTID, BankName = @BankName, BankBranch = @BankBranch, BankCity = @BankCity, Acctype = @Acctype,
    AccNo = @AccNo, MCIRNO = @MCIRNO, NEFTCode = @NEFTCode, CheqName = @CheqName, ClienAddr1 = @ClienAddr1,
    ClienAddr2 = @ClienAddr2, ClienAddr3 = @ClienAddr3, ClienCity = @ClienCity, ClienState = @ClienState,
    PinCode = @PinCode, Country = @Country, ResiPhone = @ResiPhone, ResiFax = @ResiFax, OfficePhone = @OfficePhone,
    OfficeFax = @OfficeFax, Email = @Email, ClienCommMode = @ClienCommMode, DivPayMode = @DivPayMode, PAN2 = @PAN2,
    PAN3 = @PAN3, MAPINNo = @MAPINNo, ForiAddr1 = @ForiAddr1, ForiAddr2 = @ForiAddr2, ForiAddr3 = @ForiAddr3,
    ForiCity = @ForiCity, ForiPINCode = @ForiPINCode, ForiState = @ForiState, ForiCoun = @ForiCoun,
    ForiResiPhone = @ForiResiPhone, ForiresiFax = @ForiresiFax, ForiOffiPhone = @ForiOffiPhone,
    ForiOfficeFax = @ForiOfficeFax, Mobile = @Mobil, MembID = @MembId, GrouID = @GrouID, IFAID = @IFAID,
    CreaBy = @CreaBy, ModiBy = @ModiBy, IsKYCDone = @IsKYCDone, DBName = @DBName, OccuName = @OccuName,
    ClieDOB2 = @ClieDOB2, ClieDOB3 = @ClieDOB3, Clie1nomiRelaText = @Clie1nomiRelaText,
    Clie1StateText = @Clie1StateText, Clie1StateForiText = @Clie1StateForiText, Clie2KYC = @Clie2KYC,
    Clie3KYC = @Clie3KYC, IsBSEOffline = @IsBSEOffline, ClieCode = @BSEClieCode, IsFromOtherGroup = @IsFromOtherGroup,
    BankDefault = @BankDefault, Acctype2 = @Acctype2, AccNo2 = @AccNo2, MCIRNO2 = @MCIRNO2, NEFTCode2 = @NEFTCode2,
    Bank2Default = @Bank2Default, Acctype3 = @Acctype3, AccNo3 = @AccNo3, MCIRNO3 = @MCIRNO3, NEFTCode3 = @NEFTCode3,
    Bank3Default = @Bank3Default, Acctype4 = @Acctype4, AccNo4 = @AccNo4, MCIRNO4 = @MCIRNO4, NEFTCode4 = @NEFTCode4,
    Bank4Default = @Bank4Default, Acctype5 = @Acctype5, AccNo5 = @AccNo5, MCIRNO5 = @MCIRNO5, NEFTCode5 = @NEFTCode5,
    Bank5Default = @Bank5Default, BankName2 = @BankName2, BankName3 = @BankName3, BankName4 = @BankName4,
    BankName5 = @BankName5, ClieType = @ClieType
WHERE CustRegiID = @CustRegi AND @Taken = 0;
INSERT INTO BSECustRegi (HoldID, TaxStatus, OccuCode, ClieApplName1, ClieApplName2, ClieApplName3, ClieDOB, ClieGend,
    ClieFatherHusbend, CliePAN, Nominee, NomineeRela, GuardianPAN, DefaTDP, CDSLDPID, CDSLCLTID, NSDLDPID, NSDLCLTID,
    BankName, BankBranch, BankCity, Acctype, AccNo, MCIRNO, NEFTCode, CheqName, ClienAddr1, ClienAddr2, ClienAddr3,
    ClienCity, ClienState, PinCode, Country, ResiPhone, ResiFax, OfficePhone, OfficeFax, Email, ClienCommMode,
    DivPayMode, PAN2, PAN3, MAPINNo, ForiAddr1, ForiAddr2, ForiAddr3, ForiCity, ForiPINCode, ForiState, ForiCoun,
    ForiResiPhone, ForiresiFax, ForiOffiPhone, ForiOfficeFax, Mobile, MembID, GrouID, IFAID, CreaBy, ModiBy, IsKYCDone,
    DBName, OccuName, ClieDOB2, ClieDOB3, Clie1nomiRelaText, Clie1StateText, Clie1StateForiText, Clie2KYC, Clie3KYC,
    IsBSEOffline, ClieCode, IsFromOtherGroup, BankDefault, Acctype2, AccNo2, MCIRNO2, NEFTCode2, Bank2Default, Acctype3,
    AccNo3, MCIRNO3, NEFTCode3, Bank3Default, Acctype4, AccNo4, MCIRNO4, NEFTCode4, Bank4Default, Acctype5, AccNo5,
    MCIRNO5, NEFTCode5, Bank5Default, BankName2, BankName3, BankName4, BankName5, ClieType, CreaDate)
SELECT @HoldID, @TaxStatus, @OccuCode, @Clieapplname1, @Clieapplname2, @Clieapplname3, @ClieDOB, @ClieGend,
    @ClieFatherHusbend, @CliePAN, @Nominee, @NomineeRela, @GuardianPAN, @DefaTDP, @CDSLDPID, @CDSLCLTID, @NSDLDPID,
    @NSDLCLTID, @BankName, @BankBranch, @BankCity, @Acctype, @AccNo, @MCIRNO, @NEFTCode, @CheqName, @ClienAddr1,
    @ClienAddr2, @ClienAddr3, @ClienCity, @ClienState, @PinCode, @Country, @ResiPhone, @ResiFax, @OfficePhone,
    @OfficeFax, @Email, @ClienCommMode, @DivPayMode, @PAN2, @PAN3, @MAPINNo, @ForiAddr1, @ForiAddr2, @ForiAddr3,
    @ForiCity, @ForiPINCode, @ForiState, @ForiCoun, @ForiResiPhone, @ForiresiFax, @ForiOffiPhone, @ForiOfficeFax,
    @Mobil, @MembId, @GrouID, @IFAID, @CreaBy, @ModiBy, @IsKYCDone, @DBName, @OccuName, @ClieDOB2, @ClieDOB3,
    @Clie1nomiRelaText, @Clie1StateText, @Clie1StateForiText, @Clie2KYC, @Clie3KYC, @IsBSEOffline, @BSEClieCode,
    @IsFromOtherGroup, @BankDefault, @Acctype2, @AccNo2, @MCIRNO2, @NEFTCode2, @Bank2Default, @Acctype3, @AccNo3,
    @MCIRNO3, @NEFTCode3, @Bank3Default, @Acctype4, @AccNo4, @MCIRNO4, @NEFTCode4, @Bank4Default, @Acctype5, @AccNo5,
    @MCIRNO5, @NEFTCode5, @Bank5Default, @BankName2, @BankName3, @BankName4, @BankName5, @ClieType,
    strftime('%Y-%m-%d %H:%M:%S', 'now')
WHERE IFNULL(@CustRegi, 0) = 0 AND @Taken = 0;
SET @CustRegi = CASE WHEN @Taken > 0 THEN 0 WHEN IFNULL(@CustRegi, 0) = 0 THEN last_insert_rowid()
    ELSE (SELECT CustRegiID FROM BSECustRegi WHERE CustRegiID = @CustRegi) END;
GO
CREATE PROCEDURE spSaveBSEClientDetailsNew @CustRegi = NULL OUTPUT, @HoldID, @TaxStatus, @OccuCode, @Clieapplname1,
    @Clieapplname2, @Clieapplname3, @ClieDOB, @ClieGend, @ClieFatherHusbend, @CliePAN, @Nominee, @NomineeRela,
    @GuardianPAN, @DefaTDP, @CDSLDPID, @CDSLCLTID, @NSDLDPID, @NSDLCLTID, @BankName, @BankBranch, @BankCity, @Acctype,
    @AccNo, @MCIRNO, @NEFTCode, @CheqName, @ClienAddr1, @ClienAddr2, @ClienAddr3, @ClienCity, @ClienState, @PinCode,
    @Country, @ResiPhone, @ResiFax, @OfficePhone, @OfficeFax, @Email, @ClienCommMode, @DivPayMode, @PAN2, @PAN3,
    @MAPINNo, @ForiAddr1, @ForiAddr2, @ForiAddr3, @ForiCity, @ForiPINCode, @ForiState, @ForiCoun, @ForiResiPhone,
    @ForiresiFax, @ForiOffiPhone, @ForiOfficeFax, @Mobil, @MembId, @IFAID, @CreaBy, @ModiBy, @IsKYCDone, @DBName,
    @OccuName, @ClieDOB2, @ClieDOB3, @Clie1nomiRelaText, @Clie1StateText, @Clie1StateForiText, @Clie2KYC, @Clie3KYC,
    @IsBSEOffline, @BSEClieCode, @IsFromOtherGroup, @BankDefault, @Acctype2, @AccNo2, @MCIRNO2, @NEFTCode2,
    @Bank2Default, @Acctype3, @AccNo3, @MCIRNO3, @NEFTCode3, @Bank3Default, @Acctype4, @AccNo4, @MCIRNO4, @NEFTCode4,
    @Bank4Default, @Acctype5, @AccNo5, @MCIRNO5, @NEFTCode5, @Bank5Default, @BankName2, @BankName3, @BankName4,
    @BankName5, @ClieType, @PH_FirstName, @PH_MiddleName, @PH_LastName, @SH_FirstName, @SH_MiddleName, @SH_LastName,
    @TH_FirstName, @TH_MiddleName, @TH_LastName, @GUD_FirstName, @GUD_MiddleName, @GUD_LastName, @GUD_DOB,
    @PH_PAN_Exempt, @SH_PAN_Exempt, @TH_PAN_Exempt, @GUD_PAN_Exempt, @PH_PAN_ExemptCate, @SH_PAN_ExemptCate,
    @TH_PAN_ExemptCate, @GUD_PAN_ExemptCate, @PMS, @ChequeName, @NOMINEEPerc1, @NOMINEEMinorFlag1, @NOMINEEDOB1,
    @NOMINEEGuardian1, @NOMINEE2, @NOMINEERELATION2, @NOMINEEPerc2, @NOMINEEDOB2, @NOMINEEMinorFlag2, @NOMINEEGuardian2,
    @NOMINEE3, @NOMINEERELATION3, @NOMINEEPerc3, @NOMINEEDOB3, @NOMINEEMinorFlag3, @NOMINEEGuardian3, @PH_KYCType,
    @PH_KYCNo, @SH_KYCType, @SH_KYCNo, @TH_KYCType, @TH_KYCNo, @GD_KYCType, @GD_KYCNo, @PH_KRAExempNO, @SH_KRAExempNO,
    @TH_KRAExempNO, @GH_KRAExempNO, @AadhaarUpdated, @Paperless_flag, @LEI_No, @LEIValidity AS
SET @Taken = (SELECT COUNT(*) FROM BSECustRegi WHERE ClieCode = NULLIF(@BSEClieCode, '') AND CustRegiID <> IFNULL(@CustRegi, 0));
SET @GrouID = (SELECT GrouID FROM WEGroupMember WHERE MembID = @MembId);
UPDATE BSECustRegi SET HoldID = @HoldID, TaxStatus = @TaxStatus, OccuCode = @OccuCode, ClieApplName1 = @Clieapplname1,
    ClieApplName2 = @Clieapplname2, ClieApplName3 = @Clieapplname3, ClieDOB = @ClieDOB, ClieGend = @ClieGend,
    ClieFatherHusbend = @ClieFatherHusbend, CliePAN = @CliePAN, Nominee = @Nominee, NomineeRela = @NomineeRela,
    GuardianPAN = @GuardianPAN, DefaTDP = @DefaTDP, CDSLDPID = @CDSLDPID, CDSLCLTID = @CDSLCLTID, NSDLDPID = @NSDLDPID,
    NSDLCLTID = @NSDLCLTID, BankName = @BankName, BankBranch = @BankBranch, BankCity = @BankCity, Acctype = @Acctype,
    AccNo = @AccNo, MCIRNO = @MCIRNO, NEFTCode = @NEFTCode, CheqName = @CheqName, ClienAddr1 = @ClienAddr1,
    ClienAddr2 = @ClienAddr2, ClienAddr3 = @ClienAddr3, ClienCity = @ClienCity, ClienState = @ClienState,
    PinCode = @PinCode, Country = @Country, ResiPhone = @ResiPhone, ResiFax = @ResiFax, OfficePhone = @OfficePhone,
    OfficeFax = @OfficeFax, Email = @Email, ClienCommMode = @ClienCommMode, DivPayMode = @DivPayMode, PAN2 = @PAN2,
    PAN3 = @PAN3, MAPINNo = @MAPINNo, ForiAddr1 = @ForiAddr1, ForiAddr2 = @ForiAddr2, ForiAddr3 = @ForiAddr3,
    ForiCity = @ForiCity, ForiPINCode = @ForiPINCode, ForiState = @ForiState, ForiCoun = @ForiCoun,
    ForiResiPhone = @ForiResiPhone, ForiresiFax = @ForiresiFax, ForiOffiPhone = @ForiOffiPhone,
    ForiOfficeFax = @ForiOfficeFax, Mobile = @Mobil, MembID = @MembId, GrouID = @GrouID, IFAID = @IFAID,
    CreaBy = @CreaBy, ModiBy = @ModiBy, IsKYCDone = @IsKYCDone, DBName = @DBName, OccuName = @OccuName,
    ClieDOB2 = @ClieDOB2, ClieDOB3 = @ClieDOB3, Clie1nomiRelaText = @Clie1nomiRelaText,
    Clie1StateText = @Clie1StateText, Clie1StateForiText = @Clie1StateForiText, Clie2KYC = @Clie2KYC,
    Clie3KYC = @Clie3KYC, IsBSEOffline = @IsBSEOffline, ClieCode = @BSEClieCode, IsFromOtherGroup = @IsFromOtherGroup,
    BankDefault = @BankDefault, Acctype2 = @Acctype2, AccNo2 = @AccNo2, MCIRNO2 = @MCIRNO2, NEFTCode2 = @NEFTCode2,
    Bank2Default = @Bank2Default, Acctype3 = @Acctype3, AccNo3 = @AccNo3, MCIRNO3 = @MCIRNO3, NEFTCode3 = @NEFTCode3,
    Bank3Default = @Bank3Default, Acctype4 = @Acctype4, AccNo4 = @AccNo4, MCIRNO4 = @MCIRNO4, NEFTCode4 = @NEFTCode4,
    Bank4Default = @Bank4Default, Acctype5 = @Acctype5, AccNo5 = @AccNo5, MCIRNO5 = @MCIRNO5, NEFTCode5 = @NEFTCode5,
    Bank5Default = @Bank5Default, BankName2 = @BankName2, BankName3 = @BankName3, BankName4 = @BankName4,
    BankName5 = @BankName5, ClieType = @ClieType, PH_FirstName = @PH_FirstName, PH_MiddleName = @PH_MiddleName,
    PH_LastName = @PH_LastName, SH_FirstName = @SH_FirstName, SH_MiddleName = @SH_MiddleName,
    SH_LastName = @SH_LastName, TH_FirstName = @TH_FirstName, TH_MiddleName = @TH_MiddleName,
    TH_LastName = @TH_LastName, GUD_FirstName = @GUD_FirstName, GUD_MiddleName = @GUD_MiddleName,
    GUD_LastName = @GUD_LastName, GUD_DOB = @GUD_DOB, PH_PAN_Exempt = @PH_PAN_Exempt, SH_PAN_Exempt = @SH_PAN_Exempt,
    TH_PAN_Exempt = @TH_PAN_Exempt, GUD_PAN_Exempt = @GUD_PAN_Exempt, PH_PAN_ExemptCate = @PH_PAN_ExemptCate,
    SH_PAN_ExemptCate = @SH_PAN_ExemptCate, TH_PAN_ExemptCate = @TH_PAN_ExemptCate,
    GUD_PAN_ExemptCate = @GUD_PAN_ExemptCate, PMS = @PMS, ChequeName = @ChequeName, NOMINEEPerc1 = @NOMINEEPerc1,
    NOMINEEMinorFlag1 = @NOMINEEMinorFlag1, NOMINEEDOB1 = @NOMINEEDOB1, NOMINEEGuardian1 = @NOMINEEGuardian1,
    NOMINEE2 = @NOMINEE2, NOMINEERELATION2 = @NOMINEERELATION2, NOMINEEPerc2 = @NOMINEEPerc2,
    NOMINEEDOB2 = @NOMINEEDOB2, NOMINEEMinorFlag2 = @NOMINEEMinorFlag2, NOMINEEGuardian2 = @NOMINEEGuardian2,
    NOMINEE3 = @NOMINEE3, NOMINEERELATION3 = @NOMINEERELATION3, NOMINEEPerc3 = @NOMINEEPerc3,
    NOMINEEDOB3 = @NOMINEEDOB3, NOMINEEMinorFlag3 = @NOMINEEMinorFlag3, NOMINEEGuardian3 = @NOMINEEGuardian3,
    PH_KYCType = @PH_KYCType, PH_KYCNo = @PH_KYCNo, SH_KYCType = @SH_KYCType, SH_KYCNo = @SH_KYCNo,
    TH_KYCType = @TH_KYCType, TH_KYCNo = @TH_KYCNo, GD_KYCType = @GD_KYCType, GD_KYCNo = @GD_KYCNo,
    PH_KRAExempNO = @PH_KRAExempNO, SH_KRAExempNO = @SH_KRAExempNO, TH_KRAExempNO = @TH_KRAExempNO,
    GH_KRAExempNO = @GH_KRAExempNO, AadhaarUpdated = @AadhaarUpdated, Paperless_flag = @Paperless_flag,
    LEI_No = @LEI_No, LEIValidity = @LEIValidity
WHERE CustRegiID = @CustRegi AND @Taken = 0;
INSERT INTO BSECustRegi (HoldID, TaxStatus, OccuCode, ClieApplName1, ClieApplName2, ClieApplName3, ClieDOB, ClieGend,
    ClieFatherHusbend, CliePAN, Nominee, NomineeRela, GuardianPAN, DefaTDP, CDSLDPID, CDSLCLTID, NSDLDPID, NSDLCLTID,
    BankName, BankBranch, BankCity, Acctype, AccNo, MCIRNO, NEFTCode, CheqName, ClienAddr1, ClienAddr2, ClienAddr3,
    ClienCity, ClienState, PinCode, Country, ResiPhone, ResiFax, OfficePhone, OfficeFax, Email, ClienCommMode,
    DivPayMode, PAN2, PAN3, MAPINNo, ForiAddr1, ForiAddr2, ForiAddr3, ForiCity, ForiPINCode, ForiState, ForiCoun,
    ForiResiPhone, ForiresiFax, ForiOffiPhone, ForiOfficeFax, Mobile, MembID, GrouID, IFAID, CreaBy, ModiBy, IsKYCDone,
    DBName, OccuName, ClieDOB2, ClieDOB3, Clie1nomiRelaText, Clie1StateText, Clie1StateForiText, Clie2KYC, Clie3KYC,
    IsBSEOffline, ClieCode, IsFromOtherGroup, BankDefault, Acctype2, AccNo2, MCIRNO2, NEFTCode2, Bank2Default, Acctype3,
    AccNo3, MCIRNO3, NEFTCode3, Bank3Default, Acctype4, AccNo4, MCIRNO4, NEFTCode4, Bank4Default, Acctype5, AccNo5,
    MCIRNO5, NEFTCode5, Bank5Default, BankName2, BankName3, BankName4, BankName5, ClieType, PH_FirstName, PH_MiddleName,
    PH_LastName, SH_FirstName, SH_MiddleName, SH_LastName, TH_FirstName, TH_MiddleName, TH_LastName, GUD_FirstName,
    GUD_MiddleName, GUD_LastName, GUD_DOB, PH_PAN_Exempt, SH_PAN_Exempt, TH_PAN_Exempt, GUD_PAN_Exempt,
    PH_PAN_ExemptCate, SH_PAN_ExemptCate, TH_PAN_ExemptCate, GUD_PAN_ExemptCate, PMS, ChequeName, NOMINEEPerc1,
    NOMINEEMinorFlag1, NOMINEEDOB1, NOMINEEGuardian1, NOMINEE2, NOMINEERELATION2, NOMINEEPerc2, NOMINEEDOB2,
    NOMINEEMinorFlag2, NOMINEEGuardian2, NOMINEE3, NOMINEERELATION3, NOMINEEPerc3, NOMINEEDOB3, NOMINEEMinorFlag3,
    NOMINEEGuardian3, PH_KYCType, PH_KYCNo, SH_KYCType, SH_KYCNo, TH_KYCType, TH_KYCNo, GD_KYCType, GD_KYCNo,
    PH_KRAExempNO, SH_KRAExempNO, TH_KRAExempNO, GH_KRAExempNO, AadhaarUpdated, Paperless_flag, LEI_No, LEIValidity,
    CreaDate)
SELECT @HoldID, @TaxStatus, @OccuCode, @Clieapplname1, @Clieapplname2, @Clieapplname3, @ClieDOB, @ClieGend,
    @ClieFatherHusbend, @CliePAN, @Nominee, @NomineeRela, @GuardianPAN, @DefaTDP, @CDSLDPID, @CDSLCLTID, @NSDLDPID,
    @NSDLCLTID, @BankName, @BankBranch, @BankCity, @Acctype, @AccNo, @MCIRNO, @NEFTCode, @CheqName, @ClienAddr1,
    @ClienAddr2, @ClienAddr3, @ClienCity, @ClienState, @PinCode, @Country, @ResiPhone, @ResiFax, @OfficePhone,
    @OfficeFax, @Email, @ClienCommMode, @DivPayMode, @PAN2, @PAN3, @MAPINNo, @ForiAddr1, @ForiAddr2, @ForiAddr3,
    @ForiCity, @ForiPINCode, @ForiState, @ForiCoun, @ForiResiPhone, @ForiresiFax, @ForiOffiPhone, @ForiOfficeFax,
    @Mobil, @MembId, @GrouID, @IFAID, @CreaBy, @ModiBy, @IsKYCDone, @DBName, @OccuName, @ClieDOB2, @ClieDOB3,
    @Clie1nomiRelaText, @Clie1StateText, @Clie1StateForiText, @Clie2KYC, @Clie3KYC, @IsBSEOffline, @BSEClieCode,
    @IsFromOtherGroup, @BankDefault, @Acctype2, @AccNo2, @MCIRNO2, @NEFTCode2, @Bank2Default, @Acctype3, @AccNo3,
    @MCIRNO3, @NEFTCode3, @Bank3Default, @Acctype4, @AccNo4, @MCIRNO4, @NEFTCode4, @Bank4Default, @Acctype5, @AccNo5,
    @MCIRNO5, @NEFTCode5, @Bank5Default, @BankName2, @BankName3, @BankName4, @BankName5, @ClieType, @PH_FirstName,
    @PH_MiddleName, @PH_LastName, @SH_FirstName, @SH_MiddleName, @SH_LastName, @TH_FirstName, @TH_MiddleName,
    @TH_LastName, @GUD_FirstName, @GUD_MiddleName, @GUD_LastName, @GUD_DOB, @PH_PAN_Exempt, @SH_PAN_Exempt,
    @TH_PAN_Exempt, @GUD_PAN_Exempt, @PH_PAN_ExemptCate, @SH_PAN_ExemptCate, @TH_PAN_ExemptCate, @GUD_PAN_ExemptCate,
    @PMS, @ChequeName, @NOMINEEPerc1, @NOMINEEMinorFlag1, @NOMINEEDOB1, @NOMINEEGuardian1, @NOMINEE2, @NOMINEERELATION2,
    @NOMINEEPerc2, @NOMINEEDOB2, @NOMINEEMinorFlag2, @NOMINEEGuardian2, @NOMINEE3, @NOMINEERELATION3, @NOMINEEPerc3,
    @NOMINEEDOB3, @NOMINEEMinorFlag3, @NOMINEEGuardian3, @PH_KYCType, @PH_KYCNo, @SH_KYCType, @SH_KYCNo, @TH_KYCType,
    @TH_KYCNo, @GD_KYCType, @GD_KYCNo, @PH_KRAExempNO, @SH_KRAExempNO, @TH_KRAExempNO, @GH_KRAExempNO, @AadhaarUpdated,
    @Paperless_flag, @LEI_No, @LEIValidity, strftime('%Y-%m-%d %H:%M:%S', 'now')
WHERE IFNULL(@CustRegi, 0) = 0 AND @Taken = 0;
SET @CustRegi = CASE WHEN @Taken > 0 THEN 0 WHEN IFNULL(@CustRegi, 0) = 0 THEN last_insert_rowid()
    ELSE (SELECT CustRegiID FROM BSECustRegi WHERE CustRegiID = @CustRegi) END;
GO
-- Client status.
CREATE PROCEDURE spUpdateBSEClientRegiStatus @ClientCode, @Status AS
UPDATE BSECustRegi SET RegiStat = @Status WHERE ClieCode = @ClientCode;
GO
-- @ClieCode: the client codes (one column).
CREATE PROCEDURE Usp_UpdateCustRegiDetail @IsRegiStatus, @ClieCode AS
UPDATE BSECustRegi SET RegiStat = @IsRegiStatus WHERE ClieCode IN (SELECT c1 FROM temp.ClieCode);
GO
-- @ClieCode: client code and its status, by row.
CREATE PROCEDURE spBulkUpdateCustRegiDetail @ClieCode AS
UPDATE BSECustRegi SET RegiStat = (SELECT c2 FROM temp.ClieCode WHERE c1 = BSECustRegi.ClieCode)
WHERE ClieCode IN (SELECT c1 FROM temp.ClieCode);
GO
-- The highest client code of the customers registered in BSE offline mode.
CREATE PROCEDURE spGetMaxClieCode AS
SELECT MAX(ClieCode) FROM BSECustRegi WHERE IsBSEOffline = 1;
GO
CREATE PROCEDURE spGetBSEStateCode @StateId AS
SELECT BSEStateCode FROM BSEStateMapp WHERE StateID = @StateId;
GO
CREATE PROCEDURE spGetBSEStateMappID @BSEStateCode AS
SELECT StateID FROM BSEStateMapp WHERE BSEStateCode = @BSEStateCode;
GO
CREATE PROCEDURE GetCustRegiId @clientID AS
SELECT CustRegiID FROM BSECustRegi WHERE ClieCode = @clientID;
GO
CREATE PROCEDURE spGetClientEmailIfo @ClieOrderNo AS
SELECT c.ClieCode, c.ClieApplName1, c.Email FROM PurchaseOrder o JOIN BSECustRegi c ON c.CustRegiID = o.CustRegiID WHERE o.ClieOrderID = @ClieOrderNo;
GO
-- Member import. A member whose PAN another member has is not imported again.
CREATE PROCEDURE spIsImportCustomerExistsBSE @NLLogId, @NLTypeId, @IsUnmap, @Message = NULL OUTPUT, @PANNumb, @Status AS
SET @Message = (SELECT 'Customer already exists' FROM WEGroupMember WHERE PANNo = NULLIF(@PANNumb, '') LIMIT 1);
GO
CREATE PROCEDURE spNLCustomerAddrIDGet @NLLogID, @ResiAddrID = NULL OUTPUT, @OffiAddrID = NULL OUTPUT, @Mobi = NULL OUTPUT, @Emai = NULL OUTPUT, @RemarksResi = NULL OUTPUT,
    @RemarksOffi = NULL OUTPUT, @NLTypeID AS
SET @ResiAddrID = (SELECT ResiAddrID FROM NLCustomer WHERE NLLogID = @NLLogID AND NLTypeID = @NLTypeID);
SET @OffiAddrID = (SELECT OffiAddrID FROM NLCustomer WHERE NLLogID = @NLLogID AND NLTypeID = @NLTypeID);
SET @Mobi = (SELECT Mobi FROM NLCustomer WHERE NLLogID = @NLLogID AND NLTypeID = @NLTypeID);
SET @Emai = (SELECT Emai FROM NLCustomer WHERE NLLogID = @NLLogID AND NLTypeID = @NLTypeID);
SET @RemarksResi = (SELECT RemarksResi FROM NLCustomer WHERE NLLogID = @NLLogID AND NLTypeID = @NLTypeID);
SET @RemarksOffi = (SELECT RemarksOffi FROM NLCustomer WHERE NLLogID = @NLLogID AND NLTypeID = @NLTypeID);
GO
-- A group code another group has saves nothing: an error message and no @GrouID.
CREATE PROCEDURE spCustomerGroupSave @GrouCode, @GrouName, @RefeBy, @CateID, @RatiID, @IsCorp, @ModiBy, @ResiAddrId, @OffiAddrID, @CommAddrID,
    @Mobi1, @Mobi2, @SendSMSOnMobi1, @SendSMSOnMobi2, @EmaiTo, @EmaiCC, @Remarks, @Salutation, @ErrorMessage = NULL OUTPUT, @GrouID = NULL OUTPUT AS
SET @ErrorMessage = (SELECT 'Group code already exists' FROM WEGroup WHERE GrouCode = @GrouCode LIMIT 1);
INSERT INTO WEGroup (GrouCode, GrouName, EmaiID, IsCorp, CommAddrID, Mobi1, SendSMSOnMobi1, Remarks)
SELECT @GrouCode, @GrouName, @EmaiTo, @IsCorp, @CommAddrID, @Mobi1, @SendSMSOnMobi1, @Remarks WHERE @ErrorMessage IS NULL;
SET @GrouID = CASE WHEN @ErrorMessage IS NULL THEN last_insert_rowid() END;
GO
CREATE PROCEDURE spCheckGroupMemberShortNameUnique @GrouID, @MembID, @ShorName, @IsShortNameUnique = NULL OUTPUT AS
SET @IsShortNameUnique = NOT EXISTS (SELECT 1 FROM WEGroupMember WHERE GrouID = @GrouID AND ShortName = @ShorName AND MembID <> @MembID);
GO
CREATE PROCEDURE spBSEAutoCreateCustomerSave @NLLogID, @GroupID, @FirstName, @MiddleName, @LastName, @ShortName,
    @ResiAddrID, @OffiAddrID, @userID, @InvokedFrom, @MemberID = NULL OUTPUT, @NLTypeID, @IsGroupHead, @DOB, @Mobile, @PAN,
    @EMAIL, @ResiAddress1, @ResiAddress2, @ResiAddress3, @ResiCity, @ResiPinCode, @ResiSTATE, @bankName1, @bankBran1,
    @City1, @bankAccoType1, @bankAccoNumb1, @MICRNumb1, @IFSCCode1, @KYC, @KYCAddress1, @KYCAddress2, @KYCAddress3,
    @KYCCity, @KYCPinCode, @KYCSTATE, @OffiAddress1, @OffiAddress2, @OffiAddress3, @OffiCity, @OffiPinCode, @OffiSTATE,
    @Gender, @GrouCode, @bankName2, @bankBran2, @City2, @bankAccoType2, @bankAccoNumb2, @MICRNumb2, @IFSCCode2,
    @bankName3, @bankBran3, @City3, @bankAccoType3, @bankAccoNumb3, @MICRNumb3, @IFSCCode3, @bankName4, @bankBran4,
    @City4, @bankAccoType4, @bankAccoNumb4, @MICRNumb4, @IFSCCode4, @bankName5, @bankBran5, @City5, @bankAccoType5,
    @bankAccoNumb5, @MICRNumb5, @IFSCCode5, @GuardPAN, @TaxStatus AS
INSERT INTO WEGroupMember (GrouID, MembName, PANNo, ShortName)
VALUES (@GroupID, TRIM(REPLACE(@FirstName || ' ' || @MiddleName || ' ' || @LastName, '  ', ' ')), @PAN, @ShortName);
SET @MemberID = last_insert_rowid();
GO
CREATE PROCEDURE spImportGroupHeadUpdate @GroupID, @MembID AS
UPDATE WEGroup SET HeadMembID = @MembID WHERE GrouID = @GroupID;
GO
CREATE PROCEDURE spLookupGroup @searchStr AS
SELECT GrouID AS LookUpID, GrouName FROM WEGroup WHERE GrouCode = @searchStr ORDER BY GrouID;
GO
-- The next group code of a series: the series and one past the highest number of its codes, as
-- 'RAO003'.
CREATE PROCEDURE spNewGroupCodeGet @series, @GroupCode = NULL OUTPUT, @modeOfInput AS
SET @GroupCode = UPPER(@series) || printf('%03d',
    (SELECT IFNULL(MAX(CAST(substr(GrouCode, length(@series) + 1) AS INTEGER)), 0) FROM WEGroup WHERE GrouCode LIKE @series || '%') + 1);
GO
-- FATCA.
CREATE PROCEDURE spSaveBSEFatcaDetails @MembId, @TaxStatID, @PlacOfBirt, @CounOfBirt, @CounOfTaxResi, @TaxRefID,
    @TaxRefIDType, @NetWort, @NetWortAson, @IsPoliExpo, @Incsou, @IncSlab, @TaxRefID2, @TaxRefIDType2, @CounTaxResi2,
    @TaxRefID3, @TaxRefIDType3, @CounTaxResi3, @DATA_SRC, @ADDR_TYPE, @CORP_SERVS, @NW_DATE, @OccuCode, @OccuType,
    @EXEMP_CODE, @FFI_DRNFE, @GIIN_NO, @SPR_ENTITY, @GIIN_NA, @GIIN_EXEMC, @NFFE_CATG, @ACT_NFE_SC, @NATURE_BUS,
    @REL_LISTED, @EXCH_NAME, @UBO_APPL, @UBO_COUNT, @UBO_NAME, @UBO_PAN, @UBO_NATION, @UBO_ADD1, @UBO_ADD2, @UBO_ADD3,
    @UBO_CITY, @UBO_PIN, @UBO_STATE, @UBO_CNTRY, @UBO_ADD_TY, @UBO_CTR, @UBO_TIN, @UBO_ID_TY, @UBO_COB, @UBO_DOB,
    @UBO_GENDER, @UBO_FR_NAM, @UBO_OCC, @UBO_OCC_TY, @UBO_TEL, @UBO_MOBILE, @UBO_CODE, @UBO_HOL_PC, @SDF_FLAG, @UBO_DF,
    @AADHAAR_RP, @NEW_CHANGE, @LOG_NAME, @CounTaxResi4, @TaxRefIDType4, @TaxRefID4, @IndiType, @RespMess, @StatusFlag AS
INSERT INTO BSEFatca (MembID, TaxStatID, PlacOfBirt, NetWortAson, IncSlab, UBO_DOB, RespMess, StatusFlag)
VALUES (@MembId, @TaxStatID, @PlacOfBirt, @NetWortAson, @IncSlab, @UBO_DOB, @RespMess, @StatusFlag);
GO
-- The member id comes as @ClientCode.
CREATE PROCEDURE spUpdateFatca @ClientCode, @Status, @ResponseMessage, @StatFalg AS
UPDATE BSEFatca SET Status = @Status, RespMess = @ResponseMessage, StatusFlag = @StatFalg WHERE MembID = @ClientCode;

-- BSE client registration: customers, duplicate checks, client status, member import, FATCA.
CREATE TABLE BSECustRegi (CustRegiID INTEGER PRIMARY KEY, ClieCode VARCHAR(20), MembID INT, GrouID INT, IsKYCDone BIT, CliePAN VARCHAR(10), Email VARCHAR(100), RegiStat INT,
    DocuStatus INT, CAMStatus VARCHAR(100), CAMSRemark VARCHAR(100));

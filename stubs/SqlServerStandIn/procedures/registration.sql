-- BSE client registration: customers, duplicate checks, client status, member import, FATCA.
CREATE TABLE BSECustRegi (CustRegiID INTEGER PRIMARY KEY, ClieCode VARCHAR(20), MembID INT, GrouID INT);

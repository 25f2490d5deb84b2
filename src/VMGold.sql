-- VMGold database schema for PostgreSQL: the tables and the view that the DAL classes read and write.
-- Names are unquoted, so PostgreSQL stores them in lower case; the DAL and the business classes find
-- DataTable columns whatever their case. Dates are timestamps, which reach the callers as DateTime.

-- Customers
CREATE TABLE IFAMast (IFAID serial PRIMARY KEY, IFAName varchar(100), Domain varchar(100),
    EmailID varchar(100), MobiNo varchar(20), AutoImpoEmail varchar(100));
CREATE TABLE GrouMast (GrouID serial PRIMARY KEY, GrouName varchar(100), GrouCode varchar(20),
    ResiAddrID integer, OffiAddrID integer, HeadMembID integer, ModiBy integer);
CREATE TABLE MembMast (MembID serial PRIMARY KEY, GrouID integer REFERENCES GrouMast, MembName varchar(100),
    ShortName varchar(50), PAN varchar(10), TaxStatID integer, EmailID varchar(100), MobiNo varchar(20),
    CustID varchar(20), Head boolean NOT NULL DEFAULT false, ResiAddrID integer, OffiAddrID integer,
    CreaDate timestamp NOT NULL DEFAULT CURRENT_DATE);
CREATE TABLE FoliMast (FoliID serial PRIMARY KEY, MembID integer REFERENCES MembMast, FoliNo varchar(30),
    SchemeName varchar(200), Cost numeric(18,2) NOT NULL DEFAULT 0, CurrValu numeric(18,2) NOT NULL DEFAULT 0,
    BookProf numeric(9,2) NOT NULL DEFAULT 0, StopLoss numeric(9,2) NOT NULL DEFAULT 0);
CREATE TABLE TranMast (TranID serial PRIMARY KEY, MembID integer REFERENCES MembMast, FoliID integer,
    ApplNo varchar(30), TranDate timestamp NOT NULL, TranType varchar(20) NOT NULL, Amount numeric(18,2) NOT NULL DEFAULT 0);
CREATE TABLE PoliMast (PoliID serial PRIMARY KEY, GrouID integer, MembID integer, CateID integer,
    VehiTypeID integer, PoliType varchar(20), Mode varchar(20), RenewDate timestamp, Premium numeric(18,2),
    IsReview integer NOT NULL DEFAULT 0);
CREATE TABLE PortRepo (PortRepoID serial PRIMARY KEY, GrouID integer REFERENCES GrouMast, FilePath varchar(500),
    RepoTitl varchar(200), ModiBy integer, ModiDate timestamp NOT NULL DEFAULT LOCALTIMESTAMP);

CREATE VIEW vwCustomerBrowser AS
    SELECT m.MembID, m.GrouID, g.GrouName, g.GrouCode, m.MembName, m.ShortName, m.PAN, m.EmailID, m.MobiNo,
        m.Head, m.ResiAddrID, m.OffiAddrID, 0 AS CheckResAddr, 0 AS CheckOffAddr
    FROM MembMast m JOIN GrouMast g ON g.GrouID = m.GrouID;

-- Schedules
CREATE TABLE ScheConf (ScheConfID serial PRIMARY KEY, ApplID integer NOT NULL, FreqTypeID integer NOT NULL,
    NextRunDateTime timestamp NOT NULL, ScheEndDateTime timestamp, WeekDays varchar(7) NOT NULL DEFAULT '',
    Active boolean NOT NULL DEFAULT true);
CREATE TABLE ScheHist (ScheHistID serial PRIMARY KEY, ScheConfID integer REFERENCES ScheConf,
    StarDateTime timestamp, EndDateTime timestamp, Status varchar(20), Remarks varchar(500));
CREATE TABLE AutoCode (Series varchar(10) PRIMARY KEY, LastCode integer NOT NULL);

-- Users and screens
CREATE TABLE ApplMast (ApplID integer PRIMARY KEY, ApplName varchar(50), UMSApplied boolean NOT NULL DEFAULT false);
CREATE TABLE LogiUserDataAcce (UserID integer NOT NULL, ApplID integer NOT NULL);
CREATE TABLE LogiUserSess (LogiUserSessID serial PRIMARY KEY, UserID integer NOT NULL, ApplID integer,
    ProcType integer, IPAddr varchar(50), LogiTime timestamp NOT NULL DEFAULT LOCALTIMESTAMP, SQLSessID integer,
    Active boolean NOT NULL DEFAULT true);
CREATE TABLE CustBrowSett (UserID integer NOT NULL, ColuName varchar(50), ColuOrde integer, Visible boolean);
CREATE TABLE TempCustBrowDeta (UserID integer NOT NULL, MembID integer, Selected boolean NOT NULL DEFAULT false);
CREATE TABLE FavoMenu (UserID integer NOT NULL, MenuID integer NOT NULL, MenuName varchar(100));
CREATE TABLE CRMGrouMast (CRMGrouID serial PRIMARY KEY, CRMGrouName varchar(100));
CREATE TABLE RMMast (RMID serial PRIMARY KEY, RMName varchar(100));
CREATE TABLE SubbMast (SubbID serial PRIMARY KEY, SubbName varchar(100));
CREATE TABLE GDocLog (DocLogID serial PRIMARY KEY, DocName varchar(200), GDriveDocID varchar(100),
    DocType varchar(50), PrimKeyValu varchar(50));
CREATE TABLE LiceDeta (IFAID integer NOT NULL, ProdName varchar(50), NoOfUsers integer, ExpiDate timestamp);
CREATE TABLE OTPDeta (OTPID serial PRIMARY KEY, MobiNo varchar(20), Source varchar(20), OTP varchar(10),
    CreaTime timestamp NOT NULL DEFAULT LOCALTIMESTAMP);
CREATE TABLE VersMast (IFAID integer NOT NULL, Type varchar(20), Version varchar(20), ReleDate timestamp);

-- Mail log
CREATE TABLE MailLog (MailLogID serial PRIMARY KEY, MailTo varchar(200), Subject varchar(200), Body text,
    Status varchar(20), SentDate timestamp);

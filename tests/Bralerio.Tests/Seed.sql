DO $$ BEGIN EXECUTE (SELECT 'TRUNCATE ' || string_agg(quote_ident(tablename), ', ') || ' RESTART IDENTITY CASCADE'
    FROM pg_tables WHERE schemaname = 'public'); END $$;
INSERT INTO IFAMast VALUES (1, 'Vasant Advisors', 'vasant.in', 'info@vasant.in', '9900000001', 'import@vasant.in'),
    (2, 'Kiran Wealth', 'kiran.in', 'kiran@kiran.in', '9900000002', 'auto@kiran.in');
INSERT INTO GrouMast VALUES (1, 'Shah Family', 'G101', 10, 20, 1, 0), (2, 'Rao Family', 'G102', 30, 40, 3, 0);
INSERT INTO MembMast VALUES
    (1, 1, 'Amit Shah', 'AMIT', 'ABCDE1234F', 1, 'amit@shah.in', '9800000001', 'C001', true, 11, 21, '2026-01-10'),
    (2, 1, 'Bina Shah', 'BINA', 'BCDEF2345G', 1, 'bina@shah.in', '9800000002', 'C002', false, 10, 21, '2026-02-15'),
    (3, 2, 'Ravi Rao', 'RAVI', 'CDEFG3456H', 2, 'ravi@rao.in', '9800000003', 'C003', true, 31, 41, '2026-03-20'),
    (4, 2, 'Uma Rao', 'UMA', 'DEFGH4567J', 2, 'uma@rao.in', '9800000004', 'C004', false, 55, NULL, '2026-04-25');
INSERT INTO FoliMast VALUES (1, 1, 'F1', 'Equity Fund', 1000, 1200, 15, 0), (2, 1, 'F2', 'Debt Fund', 1000, 850, 0, 10),
    (3, 2, 'F3', 'Gilt Fund', 1000, 1100, 0, 0), (4, 4, 'F4', 'Index Fund', 1000, 1200, 25, 30);
INSERT INTO TranMast VALUES (1, 1, 1, 'A100', '2026-01-05', 'PURCHASE', 1000), (2, 1, 1, 'A101', '2026-01-20', 'SIP', 500),
    (3, 2, 3, 'A102', '2026-02-03', 'SIP', 500), (4, 3, NULL, 'A103', '2026-02-10', 'PURCHASE', 2000),
    (5, 4, 4, 'A104', '2026-03-01', 'REDEMPTION', 300);
INSERT INTO PoliMast VALUES (1, 1, 1, 1, 0, 'MOTOR', 'ONLINE', '2026-01-15', 5000, 0),
    (2, 1, 2, 2, 3, 'HEALTH', 'CASH', '2026-01-25', 7000, 1), (3, 2, 3, 1, 3, 'MOTOR', 'CASH', '2026-02-05', 4000, 1),
    (4, 2, 4, 1, 0, 'MOTOR', 'ONLINE', '2027-01-10', 3000, 0);
INSERT INTO ScheConf (ApplID, FreqTypeID, NextRunDateTime, ScheEndDateTime, WeekDays, Active) VALUES
    (1, 2, '2026-01-01 09:00', NULL, '', true), (1, 3, '2026-12-14 10:00', NULL, '135', true),
    (1, 3, '2026-12-18 10:00', NULL, '35', true), (1, 3, '2026-12-17 10:00', NULL, '35', true),
    (1, 2, '2030-01-01 09:00', '2030-01-01 18:00', '', true), (1, 1, '2030-01-01 09:00', NULL, '', true),
    (1, 4, '2030-01-31 09:00', '2031-01-01 00:00', '', true), (1, 2, '2026-01-01 09:00', NULL, '', false),
    (2, 5, '2030-02-01 09:00', NULL, '', true), (1, 3, '2026-12-19 10:00', NULL, '35', true);
INSERT INTO ApplMast VALUES (1, 'Power', false);
INSERT INTO CRMGrouMast (CRMGrouName) VALUES ('Retail'), ('HNI');
INSERT INTO RMMast (RMName) VALUES ('Zubin'), ('Asha');
INSERT INTO SubbMast (SubbName) VALUES ('North'), ('South'), ('West');
INSERT INTO LiceDeta VALUES (1, 'Power', 5, '2027-03-31'), (2, 'Power', 1, '2027-01-31');
INSERT INTO OTPDeta (MobiNo, Source, OTP, CreaTime) VALUES ('9800000001', 'APP', '1111', '2026-12-01 10:00'),
    ('9800000001', 'APP', '2222', '2026-12-02 10:00'), ('9800000001', 'WEB', '3333', '2026-12-03 10:00');
INSERT INTO VersMast VALUES (1, 'DESKTOP', '5.1', '2026-06-01'), (1, 'MOBILE', '2.0', '2026-07-01');
INSERT INTO MailLog (MailTo, Subject, Body, Status, SentDate) VALUES ('a@x.in', 'One', 'b', 'Sent', '2026-12-01 10:00'),
    ('b@x.in', 'Two', 'b', 'Sent', '2026-12-02 10:00'), ('c@x.in', 'Three', 'b', 'Failed', '2026-12-03 10:00');

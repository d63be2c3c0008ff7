-- Stand-in for the PayMaker user database: the tables and columns that ElroLio reads and writes.
CREATE TABLE Mandator (
  MandatorId INTEGER PRIMARY KEY AUTOINCREMENT,
  Name TEXT NOT NULL,
  Description TEXT NOT NULL DEFAULT ''
);

CREATE TABLE Account (
  AccountId GUID PRIMARY KEY,
  Number TEXT NOT NULL,
  PropNumber TEXT,
  BC TEXT,
  Type INTEGER,
  Description TEXT,
  HolderAddr1 TEXT,
  HolderAddr2 TEXT,
  HolderAddr3 TEXT,
  HolderAddr4 TEXT,
  Currency TEXT,
  Balance NUMERIC,
  LastUpdate DATETIME
);

CREATE TABLE AccountPerMandator (
  AccountPerMandatorId GUID PRIMARY KEY,
  MandatorId INTEGER NOT NULL REFERENCES Mandator (MandatorId),
  AccountId GUID NOT NULL REFERENCES Account (AccountId),
  Active INTEGER
);

CREATE TABLE BookingText (
  BookingTextId GUID PRIMARY KEY,
  Text TEXT NOT NULL,
  MandatorId INTEGER
);

CREATE TABLE Payment (
  PaymentId GUID PRIMARY KEY,
  AccountId GUID NOT NULL REFERENCES Account (AccountId),
  CategoryId GUID,
  PaymentListId GUID,
  PaymentType INTEGER,
  DueDate DATETIME,
  Archived DATETIME,
  Amount NUMERIC,
  BenAccount TEXT,
  BenAddr1 TEXT,
  BenAddr2 TEXT,
  BenAddr3 TEXT,
  BenAddr4 TEXT,
  BankAccount TEXT,
  BankBIC TEXT,
  BankBC INTEGER,
  BankAddr1 TEXT,
  BankAddr2 TEXT,
  BankAddr3 TEXT,
  BankAddr4 TEXT,
  BankInstruction TEXT,
  Bookingtext TEXT,
  ComReference TEXT,
  Message TEXT,
  Abroad BOOLEAN,
  Currency TEXT,
  Country TEXT,
  Flag INTEGER,
  VisumUser1 TEXT,
  VisumUser2 TEXT,
  CMFibuName TEXT,
  CMPeriodeId INTEGER,
  CMBookingId INTEGER,
  CLXStatusFlag INTEGER,
  MandatorId INTEGER NOT NULL REFERENCES Mandator (MandatorId)
);

CREATE TABLE Beneficiary (
  BeneficiaryID GUID PRIMARY KEY,
  CategoryId GUID,
  PaymentType INTEGER,
  BenAccount TEXT,
  BenAddr1 TEXT,
  BenAddr2 TEXT,
  BenAddr3 TEXT,
  BenAddr4 TEXT,
  BankAccount TEXT,
  BankBIC TEXT,
  BankBC INTEGER,
  BankAddr1 TEXT,
  BankAddr2 TEXT,
  BankAddr3 TEXT,
  BankAddr4 TEXT,
  BankInstruction TEXT,
  Bookingtext TEXT,
  ComReference TEXT,
  Abroad BOOLEAN,
  Currency TEXT,
  Country TEXT,
  Flag INTEGER,
  LastDate DATETIME,
  FibuAccountNo TEXT,
  MandatorId INTEGER REFERENCES Mandator (MandatorId)
);

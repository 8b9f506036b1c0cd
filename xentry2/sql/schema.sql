-- Tabelas do DMS que o xentry2 le e grava (dialeto Oracle). As colunas seguem a ordem que os
-- inserts sem lista de colunas usam.
create sequence seq_tarefa start with 1 increment by 1;

create table xeTarefas (
    tarefaid          number(10) primary key,
    datacriacao       date,
    operacao          number(2),
    situacao          char(1),
    orderid           varchar2(20),
    dataid            varchar2(40),
    dataalteracao     date,
    filial            number(5),
    empresa           varchar2(10),
    DataProcessamento date,
    MessageId         number(10),
    MessageText       varchar2(255),
    MessageIdDms      number(10),
    MessageTextDms    varchar2(1000),
    ResponseCode      varchar2(40)
);

create table xeJob (
    OrderId             varchar2(20),
    Number              varchar2(40),
    BreakdownFlag       char(1),
    VehicleLocation     varchar2(60),
    KeyDeposit          varchar2(60),
    RepeatComplaintFlag char(1),
    RepeatComplaintNote varchar2(255),
    Note                varchar2(255),
    Comment             varchar2(255),
    OperatingHours      number(10),
    OdometerReading     number(10),
    OdometerUnit        varchar2(10)
);

create table xeOrder (
    OrderId              varchar2(20),
    ReceptionDate        date,
    ReturnDate           date,
    CostEstimateFlag     char(1),
    CostEstimateNote     varchar2(255),
    CourtesyMobilityFlag char(1),
    CourtesyMobilityNote varchar2(255),
    PaymentMethod        varchar2(40),
    CostLimit            number(12,2),
    Currency             varchar2(3),
    ReceptionType        varchar2(40),
    ServiceAdvisor       varchar2(60)
);

create table xeCustomerConcern (
    OrderId           varchar2(20),
    InternalId        varchar2(40),
    ExternalId        varchar2(40),
    Title             varchar2(255),
    Classification    varchar2(40),
    DefectKeyCode     varchar2(40),
    CustomerStatement varchar2(1000)
);

create table xeDefectKey (
    DefectKeyCode         varchar2(40),
    DefectTypeDescription varchar2(255)
);

create table xeServiceMeasure (
    OrderId     varchar2(20),
    InternalId  varchar2(40),
    ExternalId  varchar2(40),
    Description varchar2(255)
);

create table xePart (
    OrderId           varchar2(20),
    ConcernInternalId varchar2(40),
    ConcernExternalId varchar2(40),
    PackageInternalId varchar2(40),
    PackageExternalId varchar2(40),
    InternalId        varchar2(40),
    ExternalId        varchar2(40),
    Number            varchar2(40),
    Description       varchar2(255),
    Quantity          number(12,3),
    NetLocalPrice     number(12,2),
    GrossLocalPrice   number(12,2),
    Currency          varchar2(3),
    NotificationId    number(5)
);

create table xeWorkItem (
    OrderId           varchar2(20),
    ConcernInternalId varchar2(40),
    ConcernExternalId varchar2(40),
    PackageInternalId varchar2(40),
    PackageExternalId varchar2(40),
    InternalId        varchar2(40),
    ExternalId        varchar2(40),
    Number            varchar2(40),
    Description       varchar2(255),
    Quantity          number(12,3),
    NetLocalPrice     number(12,2),
    GrossLocalPrice   number(12,2),
    Currency          varchar2(3),
    NotificationId    number(5)
);

create table xePackage (
    OrderId           varchar2(20),
    ConcernInternalId varchar2(40),
    ConcernExternalId varchar2(40),
    InternalId        varchar2(40),
    ExternalId        varchar2(40),
    Number            varchar2(40),
    PosNo             number(5),
    EditType          varchar2(10),
    DmsStatus         varchar2(20),
    Description       varchar2(255),
    Origin            varchar2(10),
    NetLocalPrice     number(12,2),
    GrossLocalPrice   number(12,2),
    Currency          varchar2(3),
    InvoiceCode       varchar2(20),
    Value             number(12,3),
    Unit              varchar2(10),
    NotificationId    number(5)
);

create table xeVehicle (
    OrderId               varchar2(20),
    FIN                   varchar2(20),
    RegistrationNumber    varchar2(20),
    FirstRegistrationDate date,
    EngineNumber          varchar2(40)
);

create table xeCustomer (
    OrderId      varchar2(20),
    Number       varchar2(40),
    Salutation   varchar2(20),
    FirstName    varchar2(60),
    LastName     varchar2(60),
    Title        varchar2(20),
    EmailAddress varchar2(120),
    PhoneNumber  varchar2(40),
    Preferences  varchar2(255),
    CallbackFlag char(1),
    CallbackNote varchar2(255),
    WaitingFlag  char(1),
    WaitingNote  varchar2(255)
);

create table xeInvoiceCode (
    invoicecodeid varchar2(20),
    description   varchar2(255)
);

create table ger_dbversao (
    versao varchar2(20)
);

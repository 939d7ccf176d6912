CREATE TABLE Categories (CategoryID INTEGER PRIMARY KEY);
CREATE TABLE CustomerCustomerDemo (CustomerID nchar NOT NULL, CustomerTypeID nchar NOT NULL, PRIMARY KEY (CustomerID, CustomerTypeID));
CREATE TABLE CustomerDemographics (CustomerTypeID nchar PRIMARY KEY, CustomerDesc nvarchar);
CREATE TABLE Customers (CustomerID nchar PRIMARY KEY);
CREATE TABLE Employees (EmployeeID INTEGER PRIMARY KEY);
CREATE TABLE Order_Details (OrderID int NOT NULL, ProductID int NOT NULL, UnitPrice money NOT NULL, Quantity smallint NOT NULL, Discount real NOT NULL, PRIMARY KEY (OrderID, ProductID));
CREATE TABLE Orders (OrderID INTEGER PRIMARY KEY, CustomerID nchar, EmployeeID int, OrderDate datetime, RequiredDate datetime, ShippedDate datetime, ShipVia int, Freight money,
    ShipName nvarchar, ShipAddress nvarchar, ShipCity nvarchar, ShipRegion nvarchar, ShipPostalCode nvarchar, ShipCountry nvarchar);
CREATE TABLE Products (ProductID INTEGER PRIMARY KEY);
CREATE TABLE Region (RegionID INTEGER PRIMARY KEY, RegionDescription nchar);
CREATE TABLE Shippers (ShipperID INTEGER PRIMARY KEY);
CREATE TABLE Suppliers (SupplierID INTEGER PRIMARY KEY);
CREATE TABLE Territories (TerritoryID nvarchar PRIMARY KEY, RegionID int NOT NULL);

using System.Collections.Generic;
using System.Linq;
using Entities;
using Xunit;

public class EntityTests
{
    [Fact]
    public void OrdersKeepsLinksAndKeysInStep()
    {
        var order = new Orders();
        var customer = new Customers { CustomerID = "ALFKI" };
        order.Customers = customer;
        order.Employees = new Employees { EmployeeID = 3 };
        order.Shippers = new Shippers { ShipperID = 2 };
        var line = new Order_Details();
        order.Order_Details.Add(line);

        Assert.Equal("ALFKI", order.CustomerID);
        Assert.Equal(3, order.EmployeeID);
        Assert.Equal(2, order.ShipVia);
        Assert.Contains(order, customer.Orders);
        Assert.Contains(order, order.Employees.Orders);
        Assert.Contains(order, order.Shippers.Orders);
        Assert.Same(order, line.Orders);

        customer.Orders.Remove(order);
        order.Order_Details.Remove(line);
        Assert.Null(order.Customers);
        Assert.Null(line.Orders);
    }

    [Fact]
    public void OrderDetailsKeepsOrderAndProductInStep()
    {
        var order = new Orders { OrderID = 10 };
        var product = new Products { ProductID = 7 };
        var line = new Order_Details { Orders = order, Products = product };

        Assert.Equal(10, line.OrderID);
        Assert.Equal(7, line.ProductID);
        Assert.Contains(line, order.Order_Details);
        Assert.Contains(line, product.Order_Details);
    }

    [Fact]
    public void RegionKeepsTerritoriesInStep()
    {
        var region = new Region { RegionID = 4 };
        var territory = new Territories();
        region.Territories.Add(territory);

        Assert.Same(region, territory.Region);
        Assert.Equal(4, territory.RegionID);

        territory.Region = null;
        Assert.DoesNotContain(territory, region.Territories);
    }

    [Fact]
    public void CustomerDemographicsMirrorsCustomers()
    {
        var demographic = new CustomerDemographics();
        var customer = new Customers();
        demographic.Customers.Add(customer);
        Assert.Contains(demographic, customer.CustomerDemographics);

        customer.CustomerDemographics.Remove(demographic);
        Assert.DoesNotContain(customer, demographic.Customers);
    }

    [Fact]
    public void FixupCollectionSkipsDuplicatesAndReportsEachClearedItem()
    {
        var list = new FixupCollection<string> { "a", "a", "b" };
        var removed = new List<object>();
        list.CollectionChanged += (s, e) => { if (e.OldItems != null) removed.AddRange(e.OldItems.Cast<object>()); };
        list.Clear();

        Assert.Equal(new object[] { "a", "b" }, removed);
    }

    [Fact]
    public void ChangedKeyDropsStaleLinkButKeepsNewKeyWhileClearedLinkNullsKey()
    {
        var order = new Orders { Customers = new Customers { CustomerID = "A" }, Employees = new Employees { EmployeeID = 1 } };
        order.CustomerID = "B";
        order.EmployeeID = 2;
        Assert.Null(order.Customers);
        Assert.Equal("B", order.CustomerID);
        Assert.Null(order.Employees);
        Assert.Equal(2, order.EmployeeID);

        var shipper = new Shippers { ShipperID = 5 };
        order.Shippers = shipper;
        order.ShipVia = 5;
        Assert.Same(shipper, order.Shippers);
        order.Shippers = null;
        Assert.Null(order.ShipVia);

        var line = new Order_Details { Products = new Products { ProductID = 1 } };
        line.ProductID = 9;
        Assert.Null(line.Products);
        Assert.Equal(9, line.ProductID);

        var territory = new Territories { Region = new Region { RegionID = 1 } };
        territory.RegionID = 2;
        Assert.Null(territory.Region);
        Assert.Equal(2, territory.RegionID);
    }

    [Fact]
    public void MovingToAnotherParentLeavesTheFirstParentsList()
    {
        var first = new Orders();
        var second = new Orders();
        var line = new Order_Details { Orders = first };
        second.Order_Details.Add(line);
        Assert.Same(second, line.Orders);
        Assert.DoesNotContain(line, first.Order_Details);

        var oldCustomer = new Customers();
        var newCustomer = new Customers();
        var order = new Orders { Customers = oldCustomer };
        newCustomer.Orders.Add(order);
        Assert.Same(newCustomer, order.Customers);
        Assert.DoesNotContain(order, oldCustomer.Orders);

        var firstRegion = new Region();
        var secondRegion = new Region();
        var territory = new Territories { Region = firstRegion };
        territory.Region = secondRegion;
        Assert.DoesNotContain(territory, firstRegion.Territories);
        Assert.Contains(territory, secondRegion.Territories);
    }
}

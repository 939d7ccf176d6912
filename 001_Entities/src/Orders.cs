/*
 * Order entity that keeps three nullable foreign keys (CustomerID, EmployeeID, ShipVia) consistent
 * with its customer, employee and shipper references and with the Orders collections on those
 * objects. Each reference setter runs a fixup that moves this order between the parents' Orders
 * collections and copies the parent's key, or clears the key when the reference is set to null
 * directly. Each key setter drops a reference whose key no longer matches, raising _settingFK so
 * that fixup leaves the key for the setter to write. Order_Details is linked the other way: its
 * change events assign or clear each line's Orders reference.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace Entities
{
    public class Orders
    {
        public Orders()
        {
        }

        public virtual int OrderID { get; set; }
        public virtual string CustomerID
        {
            get
            {
                return _customerID;
            }
            set
            {
                // The try/finally lowers _settingFK even if a fixup throws; the flag is a single
                // field shared by all three key setters.
                try
                {
                    _settingFK = true;
                    if (_customerID != value)
                    {
                        // Example: the linked customer's key is "A" and value is "B", so Customers
                        // becomes null; FixupCustomers removes this order from that customer's
                        // Orders, sees _settingFK and skips writing null, and _customerID then
                        // becomes "B".
                        if (Customers != null && Customers.CustomerID != value)
                        {
                            Customers = null;
                        }
                        _customerID = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        public virtual int? EmployeeID
        {
            get
            {
                return _employeeID;
            }
            set
            {
                try
                {
                    _settingFK = true;
                    if (_employeeID != value)
                    {
                        if (Employees != null && Employees.EmployeeID != value)
                        {
                            Employees = null;
                        }
                        _employeeID = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        public virtual DateTime? OrderDate { get; set; }
        public virtual DateTime? RequiredDate { get; set; }
        public virtual DateTime? ShippedDate { get; set; }
        public virtual int? ShipVia
        {
            get
            {
                return _shipVia;
            }
            set
            {
                try
                {
                    _settingFK = true;
                    if (_shipVia != value)
                    {
                        if (Shippers != null && Shippers.ShipperID != value)
                        {
                            Shippers = null;
                        }
                        _shipVia = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }

        public virtual decimal? Freight { get; set; }
        public virtual string ShipName { get; set; }
        public virtual string ShipAddress { get; set; }
        public virtual string ShipCity { get; set; }
        public virtual string ShipRegion { get; set; }
        public virtual string ShipPostalCode { get; set; }
        public virtual string ShipCountry { get; set; }

        public virtual Customers Customers
        {
            get
            {
                return _customers;
            }
            set
            {
                // Assigning the same instance returns early, so a repeat assignment from the other
                // side of the relationship runs no second fixup.
                if (!object.ReferenceEquals(_customers, value))
                {
                    var previousValue = _customers;
                    _customers = value;
                    FixupCustomers(previousValue);
                }
            }
        }

        public virtual Employees Employees
        {
            get
            {
                return _employees;
            }
            set
            {
                if (!object.ReferenceEquals(_employees, value))
                {
                    var previousValue = _employees;
                    _employees = value;
                    FixupEmployees(previousValue);
                }
            }
        }

        public virtual ICollection<Order_Details> Order_Details
        {
            get
            {
                // Created on first read with the fixup handler attached, so lines added through
                // the getter are linked to this order.
                if (_order_Details == null)
                {
                    var newCollection = new FixupCollection<Order_Details>();
                    newCollection.CollectionChanged += FixupOrder_Details;
                    _order_Details = newCollection;
                }
                return _order_Details;
            }
            set
            {
                if (!object.ReferenceEquals(_order_Details, value))
                {
                    // Only a FixupCollection gets the handler; any other ICollection is stored but
                    // raises no fixups. Swapping moves the handler only: lines already in either
                    // collection keep their Orders reference.
                    var previousValue = _order_Details as FixupCollection<Order_Details>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= FixupOrder_Details;
                    }
                    _order_Details = value;
                    var newValue = value as FixupCollection<Order_Details>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += FixupOrder_Details;
                    }
                }
            }
        }

        public virtual Shippers Shippers
        {
            get
            {
                return _shippers;
            }
            set
            {
                if (!object.ReferenceEquals(_shippers, value))
                {
                    var previousValue = _shippers;
                    _shippers = value;
                    FixupShippers(previousValue);
                }
            }
        }

        private void FixupCustomers(Customers previousValue)
        {
            // The Contains checks keep removal and addition from repeating when the parent's
            // collection already reflects the change.
            if (previousValue != null && previousValue.Orders.Contains(this))
            {
                previousValue.Orders.Remove(this);
            }

            if (Customers != null)
            {
                if (!Customers.Orders.Contains(this))
                {
                    Customers.Orders.Add(this);
                }
                // Writing the key here runs the CustomerID setter; Customers already has that key,
                // so the reference is kept.
                if (CustomerID != Customers.CustomerID)
                {
                    CustomerID = Customers.CustomerID;
                }
            }
            else if (!_settingFK)
            {
                // Reached when Customers was set to null directly, so the order no longer names a
                // customer; skipped while a key setter is running.
                CustomerID = null;
            }
        }

        private void FixupEmployees(Employees previousValue)
        {
            if (previousValue != null && previousValue.Orders.Contains(this))
            {
                previousValue.Orders.Remove(this);
            }

            if (Employees != null)
            {
                if (!Employees.Orders.Contains(this))
                {
                    Employees.Orders.Add(this);
                }
                if (EmployeeID != Employees.EmployeeID)
                {
                    EmployeeID = Employees.EmployeeID;
                }
            }
            else if (!_settingFK)
            {
                EmployeeID = null;
            }
        }

        private void FixupOrder_Details(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Order_Details item in e.NewItems)
                {
                    // The line's setter calls FixupOrders, which finds this line already in the
                    // collection and does not add it again.
                    item.Orders = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (Order_Details item in e.OldItems)
                {
                    // A line moved to another order leaves this collection after its Orders
                    // already points to the new order, so clearing it here would undo the move.
                    if (object.ReferenceEquals(item.Orders, this))
                    {
                        item.Orders = null;
                    }
                }
            }
        }

        private void FixupShippers(Shippers previousValue)
        {
            if (previousValue != null && previousValue.Orders.Contains(this))
            {
                previousValue.Orders.Remove(this);
            }

            if (Shippers != null)
            {
                if (!Shippers.Orders.Contains(this))
                {
                    Shippers.Orders.Add(this);
                }
                // ShipVia holds the key matched against the shipper's ShipperID.
                if (ShipVia != Shippers.ShipperID)
                {
                    ShipVia = Shippers.ShipperID;
                }
            }
            else if (!_settingFK)
            {
                ShipVia = null;
            }
        }

        private string _customerID;
        private int? _employeeID;
        private int? _shipVia;
        /// <summary>
        /// Set only inside the key setters; the fixups read it to decide whether a null reference
        /// should also null the key.
        /// </summary>
        private bool _settingFK = false;
        private Customers _customers;
        private Employees _employees;
        private ICollection<Order_Details> _order_Details;
        private Shippers _shippers;
    }
}

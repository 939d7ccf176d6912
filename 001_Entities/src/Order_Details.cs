/*
 * Order line entity that keeps its order and product references, its key fields and those parents'
 * Order_Details collections in step. Setting a reference runs a fixup that takes this line out of
 * the previous parent's collection, adds it to the new parent's collection and copies the parent's
 * key. Setting a key to a different value drops a reference that no longer matches it. The
 * parent's collection handler and these setters call each other, and the ReferenceEquals and
 * Contains guards stop that loop after one round.
 */
namespace Entities
{
    public class Order_Details
    {
        public Order_Details()
        {
        }

        public virtual int OrderID
        {
            get
            {
                return _orderID;
            }
            set
            {
                if (_orderID != value)
                {
                    // Example: Orders has OrderID 5 and value is 7, so Orders becomes null, which
                    // removes this line from order 5's Order_Details before the key becomes 7.
                    if (Orders != null && Orders.OrderID != value)
                    {
                        Orders = null;
                    }
                    _orderID = value;
                }
            }
        }

        public virtual int ProductID
        {
            get
            {
                return _productID;
            }
            set
            {
                if (_productID != value)
                {
                    if (Products != null && Products.ProductID != value)
                    {
                        Products = null;
                    }
                    _productID = value;
                }
            }
        }

        public virtual decimal UnitPrice { get; set; }
        public virtual short Quantity { get; set; }
        public virtual float Discount { get; set; }

        public virtual Orders Orders
        {
            get
            {
                return _orders;
            }
            set
            {
                // Assigning the same instance skips the fixup, which ends the round trip when the
                // order's collection handler assigns this line back to it.
                if (!object.ReferenceEquals(_orders, value))
                {
                    var previousValue = _orders;
                    _orders = value;
                    FixupOrders(previousValue);
                }
            }
        }

        public virtual Products Products
        {
            get
            {
                return _products;
            }
            set
            {
                if (!object.ReferenceEquals(_products, value))
                {
                    var previousValue = _products;
                    _products = value;
                    FixupProducts(previousValue);
                }
            }
        }

        private void FixupOrders(Orders previousValue)
        {
            // When the old order's own Remove started this call, the line is already gone from
            // that collection, so Contains stops a second removal.
            if (previousValue != null && previousValue.Order_Details.Contains(this))
            {
                previousValue.Order_Details.Remove(this);
            }

            // When Orders becomes null, OrderID keeps its last value; only the link and the
            // collection membership change.
            if (Orders != null)
            {
                if (!Orders.Order_Details.Contains(this))
                {
                    Orders.Order_Details.Add(this);
                }
                if (OrderID != Orders.OrderID)
                {
                    OrderID = Orders.OrderID;
                }
            }
        }

        private void FixupProducts(Products previousValue)
        {
            if (previousValue != null && previousValue.Order_Details.Contains(this))
            {
                previousValue.Order_Details.Remove(this);
            }

            if (Products != null)
            {
                if (!Products.Order_Details.Contains(this))
                {
                    Products.Order_Details.Add(this);
                }
                if (ProductID != Products.ProductID)
                {
                    ProductID = Products.ProductID;
                }
            }
        }

        private int _orderID;
        private int _productID;
        private Orders _orders;
        private Products _products;
    }
}

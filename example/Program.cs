/*
 * Reads order values through configuration lookups, serializes an Order to XML and writes it to a
 * console wrapper, then deserializes that XML and publishes the result through an event hub whose
 * subscriber writes its fields.
 */
using Groundwork.Core;
using Groundwork.Extensions;
using Groundwork.MVVM;
using System.Collections.Generic;
using Settings = Groundwork.Utility.Configuration.Configuration;

namespace Groundwork.Example
{
    public class Order
    {
        public string Customer { get; set; }
        public int Quantity { get; set; }
    }

    public static class Program
    {
        public static void Main()
        {
            using (var console = new ConsoleText())
            {
                console.Write("Groundwork example");
                var quantities = new List<int>();
                quantities.MutextLock(q => q.Add(Settings.GetSetting("Orders", "Quantity", 1)));
                // quantities[0] depends on the value added above, because the list starts empty
                // and indexing it would throw.
                var xml = new Order { Customer = Settings.GetSetting("Customer", "nobody"), Quantity = quantities[0] }.XmlSerialize();
                console.Write("Serialized: " + xml);

                var hub = new EventHub();
                // The handler casts the payload to Order, so publishing another type here would
                // throw InvalidCastException.
                hub.Subscribe("OrderPlaced", o => console.Write("Published: {0} x{1}".Format(((Order)o).Customer, ((Order)o).Quantity)));
                hub.Publish("orderplaced", xml.XmlDeserialize<Order>());
            }
        }
    }
}

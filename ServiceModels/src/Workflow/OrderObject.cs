/*
 * PagingOptions bundles page, pageSize and an Order; Order and ColumnFilters are public-field
 * records with no logic.
 */
namespace Service.Models.Workflow
{
    public class PagingOptions
    {
        public int page;
        public int pageSize;
        public Order order;
    }
    public class Order
    {
        public int DFLS_DAT;
    }

    public class ColumnFilters
    {
        public object filteringOperands;
        public int Operator;
        public string fieldName;
    }

}

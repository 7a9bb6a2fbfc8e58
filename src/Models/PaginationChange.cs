namespace BlazorComponents.Models
{
    /// <summary>
    /// A page request raised by DynamicTable under server loading; Pagina 1 is the first page.
    /// </summary>
    public class PaginationChange
    {
        public int Pagina { get; set; }
        public int Tamanio { get; set; }
        public string Filtro { get; set; }
        public int Total { get; set; }
    }
}

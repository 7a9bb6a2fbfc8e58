/*
 * Builds twenty sample clients, each with a short audit history of Trail entries, once when the
 * class is first used.
 */
using Shared.Modelos;

namespace BlazorComponents.Example.Data;

public class Cliente
{
    public int Id { get; set; }
    public string Nombre { get; set; } = "";
    /// <summary>
    /// Picks from four cities by i % 4, so client 4 gets the first one.
    /// </summary>
    public string Ciudad { get; set; } = "";
    /// <summary>
    /// False for every third client: 3, 6, 9 and so on.
    /// </summary>
    public bool Activo { get; set; }
    /// <summary>
    /// Holds 1 + i % 3 entries, so client 5 gets three.
    /// </summary>
    public List<Trail> Historial { get; set; } = new();

    /// <summary>Twenty sample clients, kept in memory for the example's life.</summary>
    public static readonly List<Cliente> Todos = Enumerable.Range(1, 20).Select(i => new Cliente
    {
        Id = i,
        Nombre = $"Cliente {i:00}",
        Ciudad = new[] { "Lima", "Quito", "Bogotá", "Santiago" }[i % 4],
        Activo = i % 3 != 0,
        Historial = Enumerable.Range(0, 1 + i % 3).Select(n => new Trail
        {
            trail_notes = n == 0 ? "Alta del cliente" : $"Actualización {n}",
            trail_workstation = $"PC-{n + 1:00}",
            trail_system_user = n % 2 == 0 ? "admin" : "ventas",
            trail_timemark = new DateTime(2026, 1, i, 9, 0, 0).AddDays(n * 7),
        }).ToList(),
    }).ToList();
}

using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Filtro de palabrotas para los campos de texto: tapa con asteriscos cada palabrota escrita (Quizz_InputText).
/// </summary>
public static class SwearWordsFilter
{
    /// <summary>Lista de palabrotas que se tapan</summary>
    public static string[] BadWords =
    {
        "mierda", "joder", "puta", "puto", "cabrón", "cabron", "gilipollas", "capullo",
        "imbécil", "imbecil", "idiota", "estúpido", "estupido", "coño", "hostia", "pendejo",
    };

    /// <summary>
    /// Devuelve el texto con cada palabrota (palabra completa, en mayúsculas o minúsculas) cambiada por tantos asteriscos como letras tenga.
    /// </summary>
    /// <param name="texto">El texto a filtrar</param>
    /// <param name="palabrotas">Las palabras que se tapan</param>
    /// <param name="contador">Cuántas palabrotas se han tapado</param>
    public static string ReplaceBadWords(string texto, IEnumerable<string> palabrotas, out int contador)
    {
        contador = 0;
        if (string.IsNullOrEmpty(texto) || palabrotas == null) return texto;

        int encontradas = 0;
        foreach (string palabra in palabrotas)
        {
            if (string.IsNullOrEmpty(palabra)) continue;

            //Solo palabras completas: ni antes ni después puede haber otra letra, número o '_'
            string patron = @"(?<!\w)" + Regex.Escape(palabra) + @"(?!\w)";
            texto = Regex.Replace(texto, patron, m =>
            {
                encontradas++;
                return new string('*', m.Length);
            }, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        contador = encontradas;
        return texto;
    }
}

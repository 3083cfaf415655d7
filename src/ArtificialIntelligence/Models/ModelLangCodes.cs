/*
 * Holds a pairing of a code string with a language string.
 */
namespace artificialintelligence.Models
{
    public class ModelLangCodes
    {
        public string Code { get; set; }
        public string Lang { get; set; }
    }
}

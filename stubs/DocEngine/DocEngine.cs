// Заглушка движка документов (внешний код, не поставляется): только типы, к которым подключаются
// провайдеры из src/Providers. Движок сам по себе здесь не воссоздается.
namespace Taxcom.TTC.DocEngine
{
    /// <summary>
    /// Провайдер справочных данных движка
    /// </summary>
    public abstract class NsiProvider
    {
        public abstract string GetCustomDataValue(string requestId, params string[] parameters);
    }
}

namespace TISystems.TTC.DocEngine
{
    /// <summary>
    /// Провайдер реквизитов движка
    /// </summary>
    public interface IRequisiteProvider
    {
        string GetRequisite(string requisiteDataRef, XmlRepresentation source);

        bool HasPath(string requisiteDataRef, XmlRepresentation source);
    }

    /// <summary>
    /// Исходный документ движка
    /// </summary>
    public class XmlRepresentation
    {
    }
}

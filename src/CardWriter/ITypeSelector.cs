using System.Collections.Generic;

namespace EstateCardImport
{
	/// <summary>
	/// Интерфейс, реализующий распознавание кодов типа объекта
	/// </summary>
	public interface ITypeSelector
	{
		/// <summary>
		/// На основании передаваемых кодов определяет дополнительную информацию: вид объекта, группу объекта 
		/// </summary>
		/// <param name="codes">Коды объектов</param>
		/// <param name="options">Параметры импорта</param>
		/// <returns>Дополнительная информация: вид объекта, группу объекта</returns>
		Dictionary<string, CodeInfo> GetCodeInfo(IEnumerable<string> codes, ImportOptions options);
	}
}

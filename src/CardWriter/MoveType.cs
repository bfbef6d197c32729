using System;

namespace EstateCardImport
{
	/// <summary>
	/// Типы выбытия
	/// </summary>
	[Flags]
	public enum MoveType
	{
		/// <summary>
		/// ---
		/// </summary>
		None = 0,

		/// <summary>
		/// Принятие объекта учета к балансу Вашего учреждения
		/// </summary>
		AcceptToBalance = 1,

		/// <summary>
		/// Списание объекта учета с баланса Вашего учреждения (в результате его выбытия без передачи другому учреждению; полного физического износа; 
		/// ликвидации, уничтожения и т.д.)
		/// </summary>
		RenoveFromBalance = 2,

		/// <summary>
		/// Передача объекта учета на баланс другого учреждения
		/// </summary>
		TransferToBalanceOtherOrg = 3,

		/// <summary>
		/// Списание объекта учета с баланса
		/// </summary>
		WriteOff = 4
	}
}

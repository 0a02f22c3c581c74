// 설치·제거 프로그램 대역: 인자를 <제 경로>.log에 적는다.
File.AppendAllLines(typeof(Program).Assembly.Location + ".log", [string.Join(" ", args)]);
